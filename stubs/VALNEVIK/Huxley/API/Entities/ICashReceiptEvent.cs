// Business-layer stand-in.
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.Lines;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICashReceiptEvent : IAggregateRoot, IBaseTransferEvent
    {
        IList<ICashReceiptEventLineBase> Lines { get; }
        decimal? AmountForeign { get; set; }
        IPaymentDetails PaymentBankingDetails { get; set; }
        bool DateOccurredIs13Period { get; }
        DocumentAction DocumentActionIntended { get; set; }

    }
}
