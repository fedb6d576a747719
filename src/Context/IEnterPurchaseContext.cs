using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.ResetParameters.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.API.FrameworkIntegration.ObjectSharing;
using VALNEVIK.Huxley.UI.Framework;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	/// <summary>
	/// Context behind the enter purchases screen. One context serves quotes, orders, bills and
	/// receive items, and FormType tells it which form is open. A bill is the only purchase form
	/// with a load call that takes a reversal flag, and receive items load by id alone, with no
	/// template or action id. The document link and unlink calls return validation results, so a
	/// link that is refused is reported back rather than thrown. GetLinkedDocuments expects a bill
	/// container, so linked documents are read for bills only. SaveWithReset chooses whether dates
	/// are reset when the purchase is saved. IsATest keeps the old save rules that still decrement
	/// purchase quotes when a purchase is saved, so switching it changes how quote quantities are
	/// reduced. GetDefaultLocationId returns null when there is no default location, so callers
	/// must allow for a purchase that has no location.
	/// </summary>
	public interface IEnterPurchaseContext : IUIContainerBusinessContext<IPurchaseContainer>
	{
		/// <summary>
		/// Gets the Opened Form
		/// </summary>
		EnterPurchasesFormType FormType { get; set; }

		#region Item Quote Data

		/// <summary>
		/// Gets the complete object new purchase quote container.
		/// </summary>
		/// <param name="resetParameters">The reset parameters.</param>
		/// <returns></returns>
		IPurchaseQuoteContainer GetCompositeObjectNewPurchaseQuoteContainer(IPurchaseQuoteResetParameters resetParameters);

		/// <summary>
		/// Gets the purchase quote container by id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="isTemplate">if set to <c>true</c> [is template].</param>
		/// <param name="actionId">The action id.</param>
		/// <returns></returns>
		IPurchaseQuoteContainer GetPurchaseQuoteContainerById(int id, bool isTemplate, int actionId);

		#endregion

		#region Item Order Data

		/// <summary>
		/// Gets the complete object new purchase order container.
		/// </summary>
		/// <param name="resetParameters">The reset parameters.</param>
		/// <returns></returns>
		IPurchaseOrderContainer GetCompositeObjectNewPurchaseOrderContainer(IPurchaseOrderResetParameters resetParameters);

		/// <summary>
		/// Gets the purchase order container by id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="isTemplate">if set to <c>true</c> [is template].</param>
		/// <param name="actionId">The action id.</param>
		/// <returns></returns>
		IPurchaseOrderContainer GetPurchaseOrderContainerById(int id, bool isTemplate, int actionId);

		#endregion

		#region Bill Data

		/// <summary>
		/// Gets the complete object new purchase bill container.
		/// </summary>
		/// <param name="resetParameters">The reset parameters.</param>
		/// <returns></returns>
		IPurchaseBillContainer GetCompositeObjectNewPurchaseBillContainer(IPurchaseEventResetParameters resetParameters);

		/// <summary>
		/// Gets the purchase bill container by id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="isReversal">
		/// if set to <c>true</c> [is reversal].
		/// </param>
		/// <param name="isTemplate">if set to <c>true</c> [is template].</param>
		/// <param name="actionId">The action id.</param>
		/// <returns>Returns PurchaseBillContainer object</returns>
		IPurchaseBillContainer GetPurchaseBillContainerById(int id, bool isReversal, bool isTemplate, int actionId);

        /// <summary>
        /// Updates the container with selected card info.
        /// </summary>
        /// <param name="cardId">The card id.</param>
        void UpdateContainerWithSelectedCardInfo(int cardId);

		#endregion

		#region Item Receipt Data

		/// <summary>
		/// Gets the complete object new receive items container.
		/// </summary>
		/// <param name="resetParameters">The reset parameters.</param>
		/// <returns></returns>
		IReceiveItemsContainer GetCompositeObjectNewReceiveItemsContainer(IReceiveItemsResetParameters resetParameters);

		/// <summary>
		/// Gets the receive items container by id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		IReceiveItemsContainer GetReceiveItemsContainerById(int id);
		#endregion

		/// <summary>
		/// Gets the default location id.
		/// </summary>
		/// <returns></returns>
		int? GetDefaultLocationId();

		/// <summary>
		/// Gets or sets whether to reset dates on save.
		/// </summary>
		bool SaveWithReset { get; set; }

		/// <summary>
		/// Gets the document metadata.
		/// </summary>
		/// <param name="documentId">The document id.</param>
		/// <returns></returns>
		IDocument GetDocumentMetadata(string documentId);

		/// <summary>
		/// Links the linked document.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <returns></returns>
		IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document);

		/// <summary>
		/// Unlinks the document.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <returns></returns>
		IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document);

		/// <summary>
		/// Gets the linked documents.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <returns></returns>
		IConveyLinkedDocumentsContainer GetLinkedDocuments(IPurchaseBillContainer container);
        
        /// <summary>
		/// Gets or sets the flag to keep track of Purchase being saved still using old rules.
		/// Set this to 'true' to allow old logic to still decrement purchase quotes when saving a purchase.
		/// </summary>
		bool IsATest { get; set; }
	}
}
