// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.TimeBilling
{
    public interface ITimeBillingTaskRegistersService : IServiceBase
    {
        IEnumerable<ITimeBillingTaskRegisters> GetRegistersByTimeBillingTaskandYear(int timeBillingTaskId, int startYear, int endYear);

        ITimeBillingTaskRegisters GetItemByKey(TimeBillingTaskRegistersKey key);
    }
}
