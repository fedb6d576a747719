/*
 * Declares a settable user name and password for cloud sign-on.
 */
namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUICloudSignOn
    {
        string UserName { get; set; }

        string Password { get; set; }
    }
}
