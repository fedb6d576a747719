/*
 * Carries the error, details and kind of one employer-level STP readiness issue as values set once
 * in the constructor.
 */
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIStpEmployerReadinessSummary : IUIStpReadinessSummary
    {
        public string Error { get; protected set; }
        public string Details { get; protected set; }
        public string Kind { get; protected set; }

        /// <summary>
        /// customError fills Details and error fills Error.
        /// </summary>
        public UIStpEmployerReadinessSummary(string customError, string error, string kind)
        {
            Error = error;
            Details = customError;
            Kind = kind;
        }
    }
}
