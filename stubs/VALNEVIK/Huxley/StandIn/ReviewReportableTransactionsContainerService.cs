// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The review of reportable transactions: the container carries the filter the screen asked
    /// with; the review itself only reads, so saving stores nothing.
    /// </summary>
    public class ReviewReportableTransactionsContainerService : StandInService, IReviewReportableTransactionsContainerService
    {
        public ReviewReportableTransactionsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IReviewReportableTransactionsContainer> GetReportableTransactionsContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IReviewReportableTransactionsFilter reportableTransactionsFilter)
        {
            var container = new ReviewReportableTransactionsContainer { ReviewReportableTransactionsFilter = reportableTransactionsFilter };
            return CompositeBuilder.Build<IReviewReportableTransactionsContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public ICompositeObject<IReviewReportableTransactionsContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions) =>
            GetReportableTransactionsContainer(objectSetVersions, null);

        public ICompositeObject<IReviewReportableTransactionsContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id) =>
            GetReportableTransactionsContainer(objectSetVersions, null);

        public ICompositeObject<IReviewReportableTransactionsContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions) =>
            GetReportableTransactionsContainer(objectSetVersions, null);

        public bool ProcessContainer(IReviewReportableTransactionsContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            return true;
        }

        public void ProcessContainer(IReviewReportableTransactionsContainer container)
        {
        }
    }
}
