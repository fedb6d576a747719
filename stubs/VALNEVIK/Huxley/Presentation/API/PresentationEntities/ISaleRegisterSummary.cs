// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ISaleRegisterSummary
    {
        decimal Amount { get; }
        decimal? AmountForeign { get; }
        decimal AppliedAmount { get; }
        decimal? AppliedAmountForeign { get; }
        decimal BalanceDue { get; }
        decimal? BalanceDueForeign { get; }
        int CardId { get; }
        string CustomerName { get; }
        string CustomerPurchaseOrderIdentifier { get; }
        DateTime? DateClosed { get; }
        DateTime DateOccurred { get; }
        string EventId { get; }
        string ForeignCurrencyCode { get; }
        int? ForeignCurrencyId { get; }
        decimal? GainLossAmount { get; }
        bool? HasAttachedDocuments { get; set; }
        int Id { get; }
        bool IsHistorical { get; }
        string Memo { get; }
        DateTime? PromisedDate { get; }
        SaleRegisterType SaleType { get; }
        SaleRegisterStatus Status { get; }
    }
}
