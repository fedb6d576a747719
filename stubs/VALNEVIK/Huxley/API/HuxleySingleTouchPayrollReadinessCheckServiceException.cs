// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// The single touch payroll readiness check could not be run.
    /// </summary>
    public class HuxleySingleTouchPayrollReadinessCheckServiceException : Exception
    {
        public HuxleySingleTouchPayrollReadinessCheckServiceException(string message) : base(message)
        {
        }
    }
}
