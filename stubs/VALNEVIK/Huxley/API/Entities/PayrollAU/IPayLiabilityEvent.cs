// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IPayLiabilityEvent : IBaseTransferEvent
    {
        string Address { get; set; }
        int? CardId { get; }
        bool ChequeAlreadyPrinted { get; set; }
        IEnumerable<IBusinessObject> Lines { get; }
        IDictionary<string, PropertyObject> Properties { get; }
        string Text01 { get; set; }
    }
}
