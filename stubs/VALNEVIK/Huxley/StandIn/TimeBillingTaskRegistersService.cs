// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Services.TimeBilling;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// An activity's monthly registers, worked out from its stored slips.
    /// </summary>
    public class TimeBillingTaskRegistersService : StandInService, IIntTimeBillingTaskRegistersService
    {
        public TimeBillingTaskRegistersService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IEnumerable<ITimeBillingTaskRegisters> GetRegistersByTimeBillingTaskandYear(int timeBillingTaskId, int startYear, int endYear)
        {
            return Enumerable.Range(startYear, endYear - startYear + 1).Select(year => JobsRecords.Registers(Data, timeBillingTaskId, year)).ToList();
        }

        public ITimeBillingTaskRegisters GetItemByKey(TimeBillingTaskRegistersKey key)
        {
            return JobsRecords.Registers(Data, key.TimeBillingTaskId, key.Year);
        }
    }
}
