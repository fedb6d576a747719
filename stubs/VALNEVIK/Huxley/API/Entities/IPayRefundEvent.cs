// Business-layer stand-in.
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IPayRefundEvent : IBaseTransferEvent
    {
        string Address { get; set; }
        decimal? AmountForeign { get; set; }
        bool ChequeAlreadyPrinted { get; set; }
        DocumentAction DocumentActionIntended { get; set; }
        IList<IPayRefundForSaleEventLine> Lines { get; }
    }
}
