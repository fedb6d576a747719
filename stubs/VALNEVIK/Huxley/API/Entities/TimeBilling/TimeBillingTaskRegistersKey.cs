// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.TimeBilling
{
    /// <summary>
    /// Finds an activity's registers for one fiscal year.
    /// </summary>
    public class TimeBillingTaskRegistersKey
    {
        public TimeBillingTaskRegistersKey(int year, int timeBillingTaskId)
        {
            Year = year;
            TimeBillingTaskId = timeBillingTaskId;
        }

        public int Year { get; }

        public int TimeBillingTaskId { get; }
    }
}
