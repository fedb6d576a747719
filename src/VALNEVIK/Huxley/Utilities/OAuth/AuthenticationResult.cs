namespace VALNEVIK.Huxley.Utilities.OAuth
{
    /// <summary>
    /// The outcome of signing in to an OAuth resource, kept for the company file it was made for.
    /// </summary>
    public class AuthenticationResult
    {
    }
}
