/*
 * Plain settable holder of a user name and password implementing IOAuthCredentials.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Authorisation
{
    public class OAuthCredentials : IOAuthCredentials
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
