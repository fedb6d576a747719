// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface IPayRefundForSaleEventLine : IBusinessObject
    {
        IMutableAmount Amount { get; set; }
        decimal? AmountForeign { get; set; }
        int? GainLossAccountId { get; set; }
        decimal? GainLossAmount { get; set; }
    }
}
