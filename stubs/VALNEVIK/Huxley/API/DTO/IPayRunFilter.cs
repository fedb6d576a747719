// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.API.DTO
{
    /// <summary>
    /// Whom a pay run pays: the employees paid at the frequency, or only those chosen.
    /// </summary>
    public interface IPayRunFilter
    {
        EmployeePaymentFrequency PaymentFrequency { get; set; }
        bool MultipleEmployees { get; set; }
        IList<int> EmployeeIds { get; set; }
        PayrollEmploymentType EmploymentType { get; set; }
        PayrollEmploymentStatus EmploymentStatus { get; set; }
        int[] EmploymentClassificationIds { get; set; }
        int[] CustomList1ValueIds { get; set; }
        int[] CustomList2ValueIds { get; set; }
        int[] CustomList3ValueIds { get; set; }
        string Identifiers { get; set; }
        int? EmployeeId { get; set; }
    }
}
