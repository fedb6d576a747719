// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Notification
{
    /// <summary>
    /// One recipient of a sent e-mail.
    /// </summary>
    public class Recipient
    {
        public string Email { get; set; }
    }
}
