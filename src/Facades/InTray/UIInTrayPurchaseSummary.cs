namespace VALNEVIK.Huxley.UI.Model.Facades.InTray
{
    using System;

    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Framework.Attributes;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.API.Projections;

    #region Using Directives

    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.Utilities;

    #endregion

    /// <summary>
    /// The ui purchase summary.
    /// </summary>
    public class UIInTrayPurchaseSummary : UIObject<IPurchaseEventProjection>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIInTrayPurchaseSummary"/> class.
        /// </summary>
        /// <param name="pObj">The invoice summary data.</param>
        public UIInTrayPurchaseSummary(IPurchaseEventProjection pObj)
        {
            this.InjectBusinessObject(pObj);
        }

        #region Properties

        /// <summary>
        /// Gets Id.
        /// </summary>
        public int Id
        {
            get { return this.BusinessObject.Id; }
        }

        /// <summary>
        /// Date of invoice
        /// </summary>
        public DateTime DateOccurred
        {
            get { return this.BusinessObject.DateOccurred; }
        }

        /// <summary>
        /// Id for the purchase
        /// </summary>
        public Guid? EventUid
        {
            get { return this.BusinessObject.EventUid; }
        }

        /// <summary>
        /// Id for the purchase
        /// </summary>
        public string EventId
        {
            get { return this.BusinessObject.EventId; }
        }

        /// <summary>
        /// Gets SupplierInvoiceNumber.
        /// </summary>
        public string SupplierInvoiceNumber
        {
            // The supplier invoice number is taken from the customer purchase order identifier
            // field.
            get { return this.BusinessObject.CustomerPurchaseOrderIdentifier; }
        }

        /// <summary>
        /// Supplier details
        /// </summary>
        public string SupplierName
        {
            get { return this.BusinessObject.SupplierName; }
        }

        /// <summary>
        /// Amount summary
        /// </summary>
        public IUIAmount Amount
        {
            get
            {
                // A new amount wrapper is created on each read; it carries the projection amount
                // and zero.
                return new UISummaryAmount(this.Context, null, null, this.BusinessObject.Amount, 0m);
            }
        }

        /// <summary>
        /// Gets AmountValue.
        /// </summary>
        [MultiCurrencyAmountMapping("Amount")]
        public decimal AmountValue
        {
            get { return this.Amount.Value; }
        }

        /// <summary>
        /// Gets Balance Due
        /// </summary>
        public decimal BalanceDue
        {
            // A missing balance shows as 0, which cannot be told apart from a settled purchase.
            get { return this.BusinessObject.BalanceDue.GetValueOrDefault(); }
        }
        /// <summary>
        /// Gets Status.
        /// </summary>
        public string Status
        {
            get
            {
                // Credit documents show the fixed text "Debit", not localised; every other status
                // uses its localised text.
                return this.BusinessObject.Status == PurchaseRegisterStatus.CreditDocument ? "Debit" : this.BusinessObject.Status.GetLocalisedText(this.Context.ProductProfile);
            }
        }

        /// <summary>
        /// LifecycleId.
        /// </summary>
        public Guid? LifecycleUid
        {
            get { return this.BusinessObject.LifecycleUid; }
        }
        #endregion

    }
}
