// Business-layer stand-in.
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IPayBillEvent : IBaseTransferEvent
    {
        string Address { get; set; }
        bool ChequeAlreadyPrinted { get; set; }
        DocumentAction DocumentActionIntended { get; set; }
        bool HasLines { get; set; }
        bool? IsElectronicallyProcessed { get; set; }
        IList<IPayBillEventLineBase> Lines { get; }
        string Text01 { get; set; }
        string Text02 { get; set; }
        string Text03 { get; set; }
    }
}
