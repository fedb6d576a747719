// Business-layer stand-in.

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPayEmployeeTemplateContainerService : IObjectContainerBusinessService<IPayEmployeeTemplateContainer>
    {
        /// <summary>
        /// The journal the employee's templated pay would post.
        /// </summary>
        VALNEVIK.Huxley.API.Entities.IJournalTransaction GetEmployeePaymentJournalTransaction(IPayEmployeeTemplateContainer container);

        /// <summary>
        /// Stores how the employee is paid and into which bank accounts.
        /// </summary>
        void UpdateEmployeePaymentDetails(int employeeId, VALNEVIK.Huxley.API.Entities.PayMethod payMethod, System.Collections.Generic.IDictionary<int, VALNEVIK.Huxley.API.Entities.PayrollAU.IEmployeePaymentTemplateAllocation> employeePaymentTemplateAllocations);
    }
}
