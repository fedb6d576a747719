// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface IPayBillEventLineBase : IBusinessObject
    {
        int? AccountId { get; set; }
        IMutableAmount Amount { get; set; }
        decimal? AmountForeign { get; set; }
        decimal? GainLossAmount { get; set; }
        string Description { get; set; }
    }
}
