using System;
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
	/// Context behind the enter sales screen, covering invoices (sale events), quotes and orders,
	/// with SaleFormType naming the form that is open. After a save, SavedSaleId, SavedSaleUId,
	/// SavedCardId and SavedEventId hold the identity of the saved record so that the screen can
	/// reopen it or link documents to it. SavedCardId is the only one of these that can be set from
	/// outside. A sale event can be loaded as a reversal or built from a template by action id,
	/// while quotes and orders take an isTemplate flag together with an action id. The link and
	/// unlink calls return validation results rather than throwing. When an order becomes an
	/// invoice, CopyLinkedDocumentsFromOrderToInvoice copies the order's linked documents to the
	/// invoice under the shared lifecycle Guid and returns the copies. GetDefaultLocationId returns
	/// null when there is no default location. SaveWithReset chooses whether dates are reset when
	/// the sale is saved.
	/// </summary>
	public interface IEnterSaleContext : IUIContainerBusinessContext<ISaleContainer>
	{
		/// <summary>
		///    Gets or sets the form type.
		/// </summary>
		/// <value>
		///    The form type.
		/// </value>
		EnterSalesFormType SaleFormType { get; set; }

		/// <summary>
		///    Gets the saved sale id.
		/// </summary>
		/// <value>
		///    The saved sale id.
		/// </value>
		int SavedSaleId { get; }

		/// <summary>
		///    Gets the saved sale UId.
		/// </summary>
		/// <value>
		///    The saved sale UId.
		/// </value>
		Guid SavedSaleUId { get; }

		/// <summary>
		///    Gets the saved card id.
		/// </summary>
		/// <value>
		///    The saved card id.
		/// </value>
		int SavedCardId { get; set; }

		/// <summary>
		/// Gets the ID of the event which has been saved.
		/// </summary>
		/// <value>
		/// The ID of the saved event.
		/// </value>
		string SavedEventId { get; }

		#region Item Event Data

		/// <summary>
		/// Gets the sale event container by id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="isReversal">
		/// if set to <c>true</c> [is reversal].
		/// </param>
		/// <returns>ISaleEventContainer</returns>
		ISaleEventContainer GetSaleEventContainerById(int id, bool isReversal);

		/// <summary>
		/// Gets the sale event container by action id.
		/// </summary>
		/// <param name="actionId">The Action Id.</param>
		/// <returns>
		/// ISaleEventContainer
		/// </returns>
		ISaleEventContainer GetSaleEventContainerFromTemplateByActionId(int actionId);

		/// <summary>
		/// Gets the complete static object new sale event container.
		/// </summary>
		/// <param name="resetParameters">
		/// The reset parameters container.
		/// </param>
		/// <returns>
		/// ISaleEventContainer
		/// </returns>
		ISaleEventContainer GetCompositeObjectNewSaleEventContainer(ISaleEventResetParameters resetParameters);
		#endregion

		#region Item Quote Data

		/// <summary>
		/// Gets the sale quote container by id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="isTemplate">if set to <c>true</c> [is template].</param>
		/// <param name="actionId">The action id.</param>
		/// <returns>ISaleQuoteContainer</returns>
		ISaleQuoteContainer GetSaleQuoteContainerByid(int id, bool isTemplate, int actionId);

		/// <summary>
		/// Gets the complete static object new sale quote container.
		/// </summary>
		/// <param name="resetParameters">The reset parameters container.</param>
		/// <returns>ISaleQuoteContainer</returns>
		ISaleQuoteContainer GetCompositeObjectNewSaleQuoteContainer(ISaleQuoteResetParameters resetParameters);
		#endregion

		#region Item Order Data

		/// <summary>
		/// Gets the complete static object new sale order container.
		/// </summary>
		/// <param name="resetParameters">The reset parameters container.</param>
		/// <returns></returns>
		ISaleOrderContainer GetCompositeObjectNewSaleOrderContainer(ISaleOrderResetParameters resetParameters);

		/// <summary>
		/// Gets the sale order container by id.
		/// </summary>
		/// <param name="saleOrderId">The id.</param>
		/// <param name="isTemplate">if set to <c>true</c> [is template].</param>
		/// <param name="actionId">The action id.</param>
		/// <returns>
		/// ISaleOrderContainer
		/// </returns>
		ISaleOrderContainer GetSaleOrderContainerById(int saleOrderId, bool isTemplate, int actionId);
		#endregion

		/// <summary>
		/// Updates the context.
		/// </summary>
		/// <param name="cardId">The card id.</param>
		void UpdateContext(int cardId);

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
		/// Gets the document metadata.
		/// </summary>
		/// <param name="documentId">The document id.</param>
		/// <returns></returns>
		IDocument GetDocumentMetadata(string documentId);

		/// <summary>
		/// Gets the linked document.
		/// </summary>
		/// <param name="saleId">Sale Id</param>
		/// <returns></returns>
		IConveyLinkedDocumentsContainer GetLinkedDocument(int saleId);

		/// <summary>
		/// Copies the linked documents from order to invoice.
		/// </summary>
		/// <param name="orderUID">Order UID</param>
		/// <param name="invoiceUID">Invoice UID</param>
		/// <param name="lifecycleUID">Lifecycle UID</param>
		/// <returns></returns>
		IDocument[] CopyLinkedDocumentsFromOrderToInvoice(Guid orderUID, Guid invoiceUID, Guid lifecycleUID);	
	}
}
