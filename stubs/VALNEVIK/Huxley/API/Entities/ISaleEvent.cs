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
    public interface ISaleEvent : IBaseTransferEvent, IAggregateRoot, IEventVoucher
    {
        int? ActivitySlipTransactionId { get; set; }
        IAmount Amount { get; }
        IAmount EffectiveTaxAmount { get; }
        bool? CanApplyBPay { get; set; }
        bool? CanApplySurcharge { get; set; }
        int? CategoryId { get; set; }
        bool IsForeignSale { get; }
        bool IsHistorical { get; }
        int? OnlinePaymentMethod { get; set; }
        IList<IInvoicePaymentSchedule> PaymentSchedules { get; }
        int? ReferralSourceId { get; set; }
        int? SalesPersonId { get; set; }
        decimal? AmountForeign { get; }
        int? CardId { get; set; }
        ITerm CreditTerms { get; }
        decimal? CurrencyExchangeRate { get; }
        IAmount DiscountAmount { get; }
        DateTime DiscountDate { get; }
        DocumentAction DocumentActionIntended { get; set; }
        DateTime DueDate { get; }
        int? ForeignCurrencyId { get; }
        bool IsOpen { get; }
        bool IsOverpaid { get; }
        IList<ISaleEventLineBase> Lines { get; }
        IDictionary<string, PropertyObject> Properties { get; }
        int? ShippingMethodId { get; set; }
    }
}
