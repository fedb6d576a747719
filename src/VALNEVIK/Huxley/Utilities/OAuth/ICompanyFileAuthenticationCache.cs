namespace VALNEVIK.Huxley.Utilities.OAuth
{
    /// <summary>
    /// The OAuth sign-in results held for one company file.
    /// </summary>
    public interface ICompanyFileAuthenticationCache : IOAuthResultProvider
    {
    }
}
