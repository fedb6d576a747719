// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Notification
{
    public enum ContentDelivery
    {
        Link
    }
}
