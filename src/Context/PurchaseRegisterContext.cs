/*
 * Loads the purchase register summary for a card and a date window, and looks up attachment counts
 * for purchases by their uid strings.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
	using System;
    using System.Collections.Generic;

	using VALNEVIK.Huxley.ApplicationServices.Container;
	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.Model.Context.Base;

	public class PurchaseRegisterContext : UIContextBusinessContainer<IPurchaseRegisterContainer, IPurchaseRegisterContainerService>
	{
		public PurchaseRegisterContext(IUICompanyFile cf)
			: base(cf)
		{
		}

		public IPurchaseRegisterContainer GetAllPurchaseRegisterSummary(int? cardId, DateTime? from, DateTime? to)
		{
			// A null card id or null dates are passed to the service unchanged, and the cache
			// state is read only when the lambda runs.
			this.InvokeContainerGet(() => this.ContainerService.GetAllPurchaseRegisterSummary(this.GetCacheState(), cardId, from, to));
			return GetContainerObject();
		}

        public IDictionary<string, int> GetAttachmentCounts(IEnumerable<string> purchaseUids)
        {
            // Goes straight to the service, bypassing InvokeContainerGet, and returns its map from
            // purchase uid to count as it is.
            return ContainerService.GetAttachmentCounts(purchaseUids);
        }

		protected override IPurchaseRegisterContainer GetEmptyContainer()
		{
			return new PurchaseRegisterContainer();
		}
	}
}
