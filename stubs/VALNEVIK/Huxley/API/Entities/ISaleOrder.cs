// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ISaleOrder : IAggregateRoot, IVoucher
    {
        bool IsForeignSale { get; }
        int? ReferralSourceId { get; set; }
        int? SalesPersonId { get; set; }
        string Address { get; set; }
        IAmount Amount { get; set; }
        decimal? AmountForeign { get; }
        int? CardId { get; set; }
        int? CategoryId { get; set; }
        string Comment { get; set; }
        ITerm CreditTerms { get; }
        decimal? CurrencyExchangeRate { get; set; }
        DateTime DateOccurred { get; set; }
        IAmount DiscountAmount { get; }
        DateTime DiscountDate { get; }
        DocumentAction DocumentActionIntended { get; set; }
        DateTime DueDate { get; }
        string EventId { get; set; }
        string ForeignCurrencyCode { get; set; }
        int? ForeignCurrencyId { get; set; }
        IList<ISaleOrderLineBase> Lines { get; }
        string Memo { get; set; }
        IMutableAmount PaidToDate { get; }
        decimal PaidToDateForeign { get; }
        DateTime? PromisedDate { get; set; }
        IDictionary<string, PropertyObject> Properties { get; }
        string ReferenceForCard { get; set; }
        int? ShippingMethodId { get; set; }
    }
}
