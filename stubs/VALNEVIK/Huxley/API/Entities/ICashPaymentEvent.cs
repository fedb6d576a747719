// Business-layer stand-in.
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICashPaymentEvent : IAggregateRoot, IBaseTransferEvent
    {
        Guid UID { get; }
        Guid LifecycleUID { get; }
        IAmount AllocatedAmount { get; }
        IList<ICashPaymentEventLineBase> Lines { get; }
        decimal? AmountForeign { get; set; }
        bool ChequeAlreadyPrinted { get; set; }
        bool DateOccurredIs13Period { get; }
        DocumentAction DocumentActionIntended { get; set; }
        bool IsElectronicallyProcessed { get; }
        string Text01 { get; set; }
        string Text02 { get; set; }
        string Text03 { get; set; }
        string Address { get; set; }
        bool? TaxablePaymentsReporting { get; set; }


    }
}
