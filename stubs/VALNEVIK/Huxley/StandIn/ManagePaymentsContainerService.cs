// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.MSuper;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The manage payments screen: the super batch payments recorded. The clearing house is an
    /// online service this program does not reach, so a batch's status is the one last stored.
    /// Saving stores the statuses set on the batches.
    /// </summary>
    public class ManagePaymentsContainerService : StandInContainerService<IManagePaymentsContainer>, IManagePaymentsContainerService
    {
        public ManagePaymentsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IList<IBatchPaymentStatusProjection> GetBatchPaymentStatus(IManagePaymentsContainer batchIdsToFetch)
        {
            var ids = new HashSet<string>(batchIdsToFetch.BatchPayments.Select(b => b.BatchPaymentId));
            return Data.List<IBatchPaymentProjection>(SetType.SuperBatchPayment)
                .Where(b => ids.Contains(b.BatchPaymentId))
                .Select(b => Record.Create<IBatchPaymentStatusProjection>(new Dictionary<string, object>
                {
                    { nameof(IBatchPaymentStatusProjection.BatchPaymentId), b.BatchPaymentId },
                    { nameof(IBatchPaymentStatusProjection.Status), b.Status },
                }))
                .ToList();
        }

        protected override IManagePaymentsContainer Load(int? id)
        {
            return new ManagePaymentsContainer { BatchPayments = Data.List<IBatchPaymentProjection>(SetType.SuperBatchPayment).ToList() };
        }

        protected override void Save(IManagePaymentsContainer container)
        {
            foreach (var batch in container.BatchPayments)
            {
                Data.Save(SetType.SuperBatchPayment, batch);
            }
        }
    }
}
