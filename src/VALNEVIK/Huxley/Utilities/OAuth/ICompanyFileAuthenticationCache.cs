namespace VALNEVIK.Huxley.Utilities.OAuth
{
    /// <summary>
    /// The OAuth sign-in results held for one company file.
    /// </summary>
    public interface ICompanyFileAuthenticationCache
    {
        AuthenticationResult GetOAuthResult(OAuthResource resource);

        void SetOAuthResult(OAuthResource resource, AuthenticationResult authenticationResult);
    }
}
