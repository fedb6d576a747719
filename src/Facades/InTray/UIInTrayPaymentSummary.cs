namespace VALNEVIK.Huxley.UI.Model.Facades.InTray
{
    using System;

    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Framework.Attributes;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.API.Projections;

    /// <summary>
    /// The ui payment summary.
    /// </summary>
    public class UIInTrayPaymentSummary : UIObject<IPaymentEventProjection>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIInTrayPaymentSummary"/> class.
        /// </summary>
        /// <param name="pObj">The payment summary data.</param>
        public UIInTrayPaymentSummary(IPaymentEventProjection pObj)
        {
            // The projection is injected, not passed to a base constructor, so BusinessObject is
            // set only after this runs.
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
        public string EventUid
        {
            get { return this.BusinessObject.EventUid; }
        }

        /// <summary>
        /// Supplier details
        /// </summary>
        public string SupplierName
        {
            get { return this.BusinessObject.SupplierName; }
        }

        /// <summary>
        /// PaidFromAccount
        /// </summary>
        public string PaidFromAccount
        {
            get { return this.BusinessObject.PaidFromAccount; }
        }

        /// <summary>
        /// Amount summary
        /// </summary>
        public IUIAmount Amount
        {
            get
            {
                // Builds a new amount wrapper on every read with zero as the second figure.
                return new UISummaryAmount(this.Context, null, null, this.BusinessObject.Amount, 0m);
            }
        }

        /// <summary>
        /// Gets AmountValue.
        /// </summary>
        [MultiCurrencyAmountMapping("Amount")]
        public decimal AmountValue
        {
            // Reads through Amount, so each access allocates a new wrapper.
            get { return this.Amount.Value; }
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
