// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Notification
{
    /// <summary>
    /// The delivery status the mail service reported for one recipient.
    /// </summary>
    public class EmailDeliveryInfo
    {
        public string Status { get; set; }
    }
}
