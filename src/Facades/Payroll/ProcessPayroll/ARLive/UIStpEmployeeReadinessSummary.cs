/*
 * Holds one readiness summary entry for an employee card as data set once by the constructor.
 */
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIStpEmployeeReadinessSummary : IUIStpReadinessSummary
    {
        public string Error { get; protected set; }

        public int CardId { get; protected set; }

        public string Name { get; protected set; }

        public string Details { get; protected set; }

        public string Kind { get; protected set; }

        /// <summary>
        /// customError is stored as Details, while error goes to Error. The setters are protected,
        /// so only subclasses can change values afterwards.
        /// </summary>
        public UIStpEmployeeReadinessSummary(string name, string customError, string error, string kind, int cardId)
        {
            CardId = cardId;
            Name = name;
            Details = customError;
            Error = error;
            Kind = kind;
        }
    }
}
