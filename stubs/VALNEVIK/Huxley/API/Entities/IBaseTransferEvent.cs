// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IBaseTransferEvent : IBusinessEventBase
    {
        int? AccountId { get; set; }
        IAmount AllocatedAmount { get; }
        IAmount Amount { get; }
        int? CardId { get; set; }
        int? ForeignCurrencyId { get; }
    }
}
