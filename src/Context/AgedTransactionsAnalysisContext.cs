/*
 * Fetches the aged transactions analysis for one card through the container service and returns
 * the container that the base business-container class holds.
 */
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	public class AgedTransactionsAnalysisContext: UIContextBusinessContainer<IAgedTransactionsAnalysisContainer, IAgedTransactionsAnalysisContainerService>, IAgedTransactionsAnalysisContext
	{
        public AgedTransactionsAnalysisContext(IUICompanyFile companyFile)
            : base(companyFile)
        { }

        protected override IAgedTransactionsAnalysisContainer GetEmptyContainer()
		{
			return new AgedTransactionsAnalysisContainer();
		}

        public IAgedTransactionsAnalysisContainer GetCardAgedTransactionsAnalysis(int cardId, CardType cardType, bool isUseTransactionTerms)
        {
            // The analysis is computed against the client's current time and cache state. The
            // lambda's result is not returned directly; the container is read back from the base
            // class on the next line.
            InvokeContainerGet(() => ContainerService.GetCardAgedTransactionsAnalysis(GetCacheState(),cardId, cardType, DateUtility.NowForClient(), isUseTransactionTerms), false);
            return GetContainerObject();
        }
	}
}
