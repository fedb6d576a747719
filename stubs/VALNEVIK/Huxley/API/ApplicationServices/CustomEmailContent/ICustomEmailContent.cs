// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.ApplicationServices.CustomEmailContent
{
    /// <summary>
    /// The e-mail text written for a transaction that is sent by e-mail.
    /// </summary>
    public interface ICustomEmailContent
    {
    }
}
