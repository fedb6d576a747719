// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Notification;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Base of the stand-in services of the screens that print or e-mail stored records of one set
    /// (invoices, receipts): the records that meet each filter, by number (for e-mail also not sent
    /// yet when asked), a row for each with its card's e-mail addresses. Printing itself goes to
    /// the stand-in printer; saving e-mails each e-mail row's record and marks it sent.
    /// </summary>
    public abstract class StandInPrintContainerService<TContainer, TFilter> : StandInContainerService<TContainer>
        where TContainer : class, IObjectContainer
        where TFilter : class
    {
        private readonly SetType _setType;
        private readonly EmailResourceType _resourceType;
        private readonly string _title;

        protected StandInPrintContainerService(StandInCompanyFile companyFile, SetType setType, EmailResourceType resourceType, string title) : base(companyFile)
        {
            _setType = setType;
            _resourceType = resourceType;
            _title = title;
        }

        /// <summary>
        /// Whether the record, with its date and number, meets the filter.
        /// </summary>
        protected abstract bool Meets(TFilter filter, object record, DateTime date, string number);

        protected abstract bool UnsentOnly(TFilter filter);

        /// <summary>
        /// E-mails the stored record of an e-mail row and marks it sent.
        /// </summary>
        protected void Send(int id, string address, string number)
        {
            EmailOutbox.SendFor(Data, _setType, id, _resourceType, address, _title + " " + number, number);
        }

        /// <summary>
        /// A row for the record: the values given, its id, uid and card, the card's name under
        /// cardName and its e-mail addresses (EmailAddress1 to EmailAddress5, as the rows show them).
        /// </summary>
        protected T Row<T>(object record, string cardName, IDictionary<string, object> values) where T : class
        {
            var cardId = Record.Get<int?>(record, "CardId") ?? 0;
            var card = cardId == 0 ? null : Data.Get<ICard>(CardService.Cards, cardId);
            values["Id"] = Record.Get<int>(record, "Id");
            values["Uid"] = Record.Get<Guid?>(record, "UID") ?? Guid.Empty;
            values["CardId"] = cardId;
            values[cardName] = card == null ? null : CardDefinitions.CardName(card.IsIndividual, card.Name, card.Name2, card.CompanyName);
            for (var index = 1; index <= 5; index++)
            {
                values["EmailAddress" + index] = card?.Addresses != null && card.Addresses.TryGetValue(index, out var address) ? address?.Email : null;
            }
            return Record.Create<T>(values);
        }

        protected IEnumerable<object> Matching(TFilter filter, bool toEmail)
        {
            if (filter == null)
            {
                return Enumerable.Empty<object>();
            }
            return Data.List<object>(_setType).Where(r =>
                    Meets(filter, r, Record.Get<DateTime>(r, "DateOccurred").Date, Record.Get<string>(r, "EventId") ?? string.Empty)
                    && !(toEmail && UnsentOnly(filter) && Record.Get<bool>(r, "IsSent")))
                .OrderBy(r => Record.Get<string>(r, "EventId")).ToList();
        }
    }
}
