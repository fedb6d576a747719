// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The computed members of pays: gross, deductions, tax and net from the pay's lines.
    /// </summary>
    public static class PayRunDefinitions
    {
        public static void Register()
        {
            Record.Define<IEmployeePaymentEvent>(nameof(IEmployeePaymentEvent.GrossPay), (payment, arguments) => PayRunCalculation.Gross(payment));
            Record.Define<IEmployeePaymentEvent>(nameof(IEmployeePaymentEvent.Deductions), (payment, arguments) => PayRunCalculation.Deductions(payment));
            Record.Define<IEmployeePaymentEvent>(nameof(IEmployeePaymentEvent.Tax), (payment, arguments) => PayRunCalculation.Tax(payment));
            Record.Define<IEmployeePaymentEvent>(nameof(IEmployeePaymentEvent.NetPay), (payment, arguments) =>
                PayRunCalculation.Gross(payment) - PayRunCalculation.Deductions(payment) - PayRunCalculation.Tax(payment));
            Record.Define<IEmployeePaymentTemplate>(nameof(IEmployeePaymentTemplate.Lines), (template, arguments) =>
                new ListView<IEmployeePaymentEventLineBase, IEmployeePaymentTemplateLineBase>(((IEmployeePaymentEvent)template).Lines));
            Record.Define<IEmployeePaymentTemplateFinancialLine>(nameof(IEmployeePaymentTemplateFinancialLine.JobAllocationList), (line, arguments) =>
                new ListView<IEmployeePaymentEventFinancialLineJobAllocation, IEmployeePaymentTemplateFinancialLineJobAllocation>(((IEmployeePaymentEventFinancialLine)line).JobAllocationList));
        }
    }
}
