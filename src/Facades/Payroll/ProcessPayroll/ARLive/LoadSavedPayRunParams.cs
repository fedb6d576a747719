/*
 * Holds the payment date, pay period start and end, and locked-period flag for loading a saved pay
 * run; all four are set once in the constructor and are read-only afterwards.
 */
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class LoadSavedPayRunParams
    {

        public DateTime PaymentDate { get; private set; }
        public DateTime PayPeriodStart { get; private set; }
        public DateTime PayPeriodEnd { get; private set; }
        public bool InLockedPeriod { get; private set; }

        public LoadSavedPayRunParams(DateTime paymentDate, DateTime payPeriodStart, DateTime payPeriodEnd, bool inLockedPeriod)
        {
            PaymentDate = paymentDate;
            PayPeriodStart = payPeriodStart;
            PayPeriodEnd = payPeriodEnd;
            InLockedPeriod = inLockedPeriod;
        }
    }
}
