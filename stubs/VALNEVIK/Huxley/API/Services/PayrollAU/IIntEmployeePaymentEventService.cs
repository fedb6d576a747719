// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.Base;

namespace VALNEVIK.Huxley.API.Services.PayrollAU
{
    public interface IIntEmployeePaymentEventService : IService
    {
        IBaseTransferEvent GetItemById(int id);
        IEmployeePaymentEventAllocation GetNewEmployeePaymentEventAllocation();
    }
}
