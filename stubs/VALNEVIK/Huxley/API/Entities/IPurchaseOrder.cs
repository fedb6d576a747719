// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IPurchaseOrder : IAggregateRoot
    {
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
        bool IsForeignPurchase { get; }
        bool IsConverted { get; set; }
        bool IsNew { get; }
        IList<IPurchaseOrderLineBase> Lines { get; }
        string Memo { get; set; }
        IMutableAmount PaidToDate { get; }
        decimal PaidToDateForeign { get; }
        DateTime? PromisedDate { get; set; }
        IDictionary<string, PropertyObject> Properties { get; }
        string ReferenceForCard { get; set; }
        int? ShippingMethodId { get; set; }
        bool? TaxablePaymentsReporting { get; set; }
    }
}
