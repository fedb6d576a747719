/*
 * Lists the four outcomes an email send can report, including Unhandled.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SmartEmail
{
    public enum EmailDeliveryStatus
    {
        Success,
        Queued,
        Failed,
        Unhandled
    }
}
