// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.Notification;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stand-in of the e-mail service: an e-mail is not sent anywhere but kept in the company
    /// file's sent e-mail log, as delivered.
    /// </summary>
    public static class EmailOutbox
    {
        public static void Send(CompanyFileData data, EmailResourceType type, string to, string subject, string eventIdentifier)
        {
            data.Save(SetType.SentEmail, Record.Create<ISentEmailLogProjection>(new Dictionary<string, object>
            {
                { nameof(ISentEmailLogProjection.DeliverDate), DateTime.Now },
                { nameof(ISentEmailLogProjection.Subject), subject },
                { nameof(ISentEmailLogProjection.EmailType), type },
                { nameof(ISentEmailLogProjection.EventIdentifier), eventIdentifier },
                { nameof(ISentEmailLogProjection.Uid), (Guid?)Guid.NewGuid() },
                { "To", to },
            }));
        }

        /// <summary>
        /// Sends the e-mail of a stored record and marks the record sent.
        /// </summary>
        public static void SendFor(CompanyFileData data, SetType setType, int id, EmailResourceType type, string to, string subject, string eventIdentifier)
        {
            Send(data, type, to, subject, eventIdentifier);
            var record = data.Get<object>(setType, id);
            if (record != null)
            {
                Record.Set(record, "IsSent", true);
                data.Save(setType, record);
            }
        }

        /// <summary>
        /// The e-mails delivered in the date range (either end open), newest first.
        /// </summary>
        public static IList<ISentEmailLogProjection> Log(CompanyFileData data, DateTime? from, DateTime? to)
        {
            return data.List<ISentEmailLogProjection>(SetType.SentEmail)
                .Where(e => (from == null || e.DeliverDate.Date >= from.Value.Date) && (to == null || e.DeliverDate.Date <= to.Value.Date))
                .OrderByDescending(e => e.DeliverDate)
                .Select(e => Record.Create<ISentEmailLogProjection>(new Dictionary<string, object>(Record.Values(e))
                {
                    [nameof(ISentEmailLogProjection.Recipients)] = new List<Recipient> { new Recipient { Email = Record.Get<string>(e, "To") } },
                    [nameof(ISentEmailLogProjection.DeliveryInfos)] = new List<EmailDeliveryInfo> { new EmailDeliveryInfo { Status = "Delivered" } },
                }))
                .ToList();
        }
    }
}
