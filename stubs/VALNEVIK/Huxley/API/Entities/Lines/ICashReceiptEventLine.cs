// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventLine : ICashReceiptEventLineBase
    {
        new decimal Amount { get; }
        string PaymentDetails { get; }
    }
}
