using System.Collections.Concurrent;

namespace VALNEVIK.Huxley.Utilities.OAuth
{
    /// <summary>
    /// Holds the last sign-in result of each resource in memory; a resource not signed in to yet
    /// gives null.
    /// </summary>
    public class CompanyFileAuthenticationCache : ICompanyFileAuthenticationCache
    {
        private readonly ConcurrentDictionary<OAuthResource, AuthenticationResult> _results = new ConcurrentDictionary<OAuthResource, AuthenticationResult>();

        public AuthenticationResult GetOAuthResult(OAuthResource resource)
        {
            AuthenticationResult result;
            return _results.TryGetValue(resource, out result) ? result : null;
        }

        public void SetOAuthResult(OAuthResource resource, AuthenticationResult authenticationResult)
        {
            _results[resource] = authenticationResult;
        }
    }
}
