namespace VALNEVIK.Huxley.Utilities.OAuth
{
    /// <summary>
    /// Keeps the OAuth sign-in result of each resource.
    /// </summary>
    public interface IOAuthResultProvider
    {
        AuthenticationResult GetOAuthResult(OAuthResource resource);

        void SetOAuthResult(OAuthResource resource, AuthenticationResult authenticationResult);
    }
}
