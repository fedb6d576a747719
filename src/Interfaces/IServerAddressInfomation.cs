/*
 * Holds a settable server name and port number.
 */
namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IServerAddressInfomation
    {
        string ServerName { get; set; }
        int PortNumber { get; set; }
    }
}
