// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored payment methods by id.
    /// </summary>
    public class PaymentMethodService : StoredRecordService<IPaymentMethod>, IPaymentMethodService, IIntPaymentMethodService
    {
        public PaymentMethodService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override SetType Set => SetType.PaymentMethod;
    }
}
