// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// The pay templates built for a pay run.
    /// </summary>
    public interface IPayRunTemplateContainer
    {
        IList<IEmployeePaymentTemplate> EmployeePaymentTemplates { get; }
        bool NeedCheckSGAmountForUnderEighteenEmployee { get; }
    }
}
