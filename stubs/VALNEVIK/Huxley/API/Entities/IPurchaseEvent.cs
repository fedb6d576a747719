// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IPurchaseEvent : IBaseTransferEvent, IAggregateRoot
    {
        string Address { get; set; }
        decimal? AmountForeign { get; }
        int? CardId { get; }
        string Comment { get; set; }
        ITerm CreditTerms { get; }
        decimal? CurrencyExchangeRate { get; }
        IAmount DiscountAmount { get; }
        DateTime DiscountDate { get; }
        DocumentAction DocumentActionIntended { get; set; }
        DateTime DueDate { get; }
        int? ForeignCurrencyId { get; }
        bool IsForeignPurchase { get; }
        bool IsOpen { get; }
        bool IsOverpaid { get; }
        Guid? LifecycleUID { get; }
        IList<IPurchaseEventLineBase> Lines { get; }
        IMutableAmount PaidToDate { get; }
        decimal PaidToDateForeign { get; }
        DateTime? PromisedDate { get; set; }
        IDictionary<string, PropertyObject> Properties { get; }
        string ReferenceForCard { get; set; }
        int? ShippingMethodId { get; set; }
        int? SourcePurchaseOrderId { get; }
        bool? TaxablePaymentsReporting { get; set; }

        bool IsHistorical { get; }
    }
}
