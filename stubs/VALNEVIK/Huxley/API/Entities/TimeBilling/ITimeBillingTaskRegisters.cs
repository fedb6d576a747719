// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.API.Entities.TimeBilling
{
    public interface ITimeBillingTaskRegisters : IBusinessObject
    {
        int TimeBillingTaskId { get; set; }

        int Year { get; }

        IEnumerable<ITimeBillingTaskRegister> Registers { get; }
    }
}
