/*
 * Holds a settable user name and password pair for OAuth credentials.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Authorisation
{
    public interface IOAuthCredentials
    {
        string UserName { get; set; }
        string Password { get; set; }
    }
}
