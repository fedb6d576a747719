/*
 * Wraps a sent-email log projection for display. Most members read straight through to the
 * projection, but two work out values. KeyDeliveryStatus reduces per-recipient status strings to
 * one status by mapping each through GetEmailDeliveryStatus and DeliveryStatusActions. Id lazily
 * finds the linked record's number through a presentation service picked by email type, and caches
 * it in _id. IsDrillDownEnable lists exactly the ten email types that Id's switch can resolve, so
 * the two switches must be kept in step.
 */
using VALNEVIK.Huxley.API.Entities.Notification;
using VALNEVIK.Huxley.API.Extensions;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.SmartEmail
{
    public class UISmartEmailDetailLog : UIObject<ISentEmailLogProjection>
    {
        /// <summary>
        /// Cache for Id; it stays null, so the service is asked again on the next read, when the
        /// type has no lookup or the lookup gives null.
        /// </summary>
        private int? _id;

        public UISmartEmailDetailLog(ISentEmailLogProjection businessObject)
            : base(businessObject)
        {
        }

        /// <summary>
        /// ToLocalTime treats a value whose Kind is Unspecified as UTC, and leaves a value already
        /// marked Local unchanged.
        /// </summary>
        public DateTime DeliverDate { get { return BusinessObject.DeliverDate.ToLocalTime(); } }

        public string Subject { get { return BusinessObject.Subject; } }

        public IEnumerable<Recipient> Recipients { get { return BusinessObject.Recipients; } }

        /// <summary>
        /// Joins every recipient's address with a comma and a space, so recipients a@x and b@y give
        /// "a@x, b@y", and no recipients give an empty string.
        /// </summary>
        public string RecipientsEmail { get { var emails = Recipients.Select(r => r.Email); return string.Join(", ", emails); } }

        public int NumberOfRecipients { get { return Recipients.Count(); } }

        public EmailResourceType EmailType { get { return BusinessObject.EmailType; } }

        public string SendEmailTypeDescription { get { return ExtensionMethods.EmailResourceTypeDict[EmailType]; } }

        public string EventIdentifier { get { return BusinessObject.EventIdentifier; } }

        public string ViewUrl { get { return BusinessObject.ViewUrl; } }

        /// <summary>
        /// True for the same ten types that Id maps to a lookup call; any other type gives false.
        /// </summary>
        public bool IsDrillDownEnable
        {
            get
            {
                switch (EmailType)
                {
                    case EmailResourceType.Activity:
                    case EmailResourceType.Alert:
                    case EmailResourceType.SaleInvoice:
                    case EmailResourceType.SaleQuote:
                    case EmailResourceType.SaleOrder:
                    case EmailResourceType.PurchaseInvoice:
                    case EmailResourceType.PurchaseQuote:
                    case EmailResourceType.PurchaseOrder:
                    case EmailResourceType.MultipleActivity:
                    case EmailResourceType.PaySlip:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public List<EmailDeliveryInfo> DeliveryStatuses { get { return BusinessObject.DeliveryInfos; } }

        /// <summary>
        /// Precedence is Success only when every recipient succeeded, then any Failed, then any
        /// Queued, then Unhandled. For example, "delivered", "bounced" and "queued" give Failed. A
        /// null list gives Unhandled, but an empty list gives Success, because All is true for an
        /// empty sequence.
        /// </summary>
        public EmailDeliveryStatus KeyDeliveryStatus
        {
            get
            {
                if (DeliveryStatuses == null)
                {
                    return EmailDeliveryStatus.Unhandled;
                }

                //we want to display Successful only if all recipients have received the email, not only if one received it
                if (DeliveryStatuses.All(c => GetEmailDeliveryStatus(c.Status) == EmailDeliveryStatus.Success))
                {
                    return EmailDeliveryStatus.Success;
                }

                else if (DeliveryStatuses.Any(c => GetEmailDeliveryStatus(c.Status) == EmailDeliveryStatus.Failed))
                {
                    return EmailDeliveryStatus.Failed;
                }

                else if (DeliveryStatuses.Any(c => GetEmailDeliveryStatus(c.Status) == EmailDeliveryStatus.Queued))
                {
                    return EmailDeliveryStatus.Queued;
                }

                return EmailDeliveryStatus.Unhandled;
            }
        }

        public Guid? Uid
        {
            get
            {
                return BusinessObject.Uid;
            }
        }

        /// <summary>
        /// Null whenever Uid is null. Otherwise the first read calls the service and later reads
        /// return the cached _id.
        /// </summary>
        public int? Id
        {
            get
            {
                if (Uid == null)
                {
                    return null;
                }

                if (_id != null)
                {
                    return _id;
                }                

                var service = Context.CreateService<IPresentationService>(false);

                // Each listed type is sent to its own lookup method; unlisted types leave _id
                // null.
                switch (EmailType)
                {
                    case EmailResourceType.Activity:
                    case EmailResourceType.Alert:
                    case EmailResourceType.SaleOrder:
                    case EmailResourceType.PurchaseOrder:
                    case EmailResourceType.MultipleActivity:
                    case EmailResourceType.PaySlip:
                        _id = service.GetRecordIdByUid(Uid.Value);
                        break;
                    case EmailResourceType.SaleInvoice:
                        _id = service.GetSaleOrderIdByUid(Uid.Value);
                        break;
                    case EmailResourceType.SaleQuote:
                        _id = service.GetSaleQuoteIdByUid(Uid.Value);
                        break;
                    case EmailResourceType.PurchaseInvoice:
                        _id = service.GetPurchaseOrderIdByUid(Uid.Value);
                        break;
                    case EmailResourceType.PurchaseQuote:
                        _id = service.GetPurchaseQuoteIdByUid(Uid.Value);
                        break;
                    default:
                        break;
                }

                return _id;
            }
        }

        /// <summary>
        /// Sorts a provider status string into one of four groups and runs the matching callback,
        /// matching case-insensitively through ToLower. An empty string counts as queued. A null
        /// status becomes null after ?. and matches no label, including "", so it runs the
        /// unhandled callback; so does any unknown word.
        /// </summary>
        public static T DeliveryStatusActions<T>(string deliveryStatus,
            Func<T> successfulDeliveryFunc,
            Func<T> queuedDeliveryFunc,
            Func<T> failedDeliveryFunc,
            Func<T> unhandledDeliveryFunc)
        {
            switch (deliveryStatus?.ToLower())
            {
                case "clicked":
                case "opened":
                case "delivered":
                case "sent":
                    return successfulDeliveryFunc();
                case "sending":
                case "queued":
                case "scheduled":
                case "":
                    return queuedDeliveryFunc();
                case "bounced":
                case "invalid":
                case "spam":
                case "rejected":
                    return failedDeliveryFunc();
                default:
                    return unhandledDeliveryFunc();
            }
        }

        /// <summary>
        /// Uses DeliveryStatusActions with callbacks that return constants, so "Opened" gives
        /// Success, "spam" gives Failed, and null gives Unhandled.
        /// </summary>
        public static EmailDeliveryStatus GetEmailDeliveryStatus(string deliveryStatus)
        {
            return DeliveryStatusActions(deliveryStatus,
                () => EmailDeliveryStatus.Success,
                () => EmailDeliveryStatus.Queued,
                () => EmailDeliveryStatus.Failed,
                () => EmailDeliveryStatus.Unhandled);
        }
    }
}
