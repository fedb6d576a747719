// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface IPurchaseOrderItemLine : IPurchaseOrderFinancialLine
    {
        int? AccountId { get; set; }
        IMutableAmount Amount { get; }
        decimal? AmountForeign { get; }
        int? ItemId { get; set; }
        int? LocationId { get; set; }
        decimal PercentDiscount { get; set; }
        IMutableAmount UnitAmount { get; }
        decimal? UnitAmountForeign { get; set; }
        decimal? UnitAmountInclusive { get; set; }
        decimal? UnitAmountInclusiveForeign { get; set; }
        decimal UnitCount { get; set; }
    }
}
