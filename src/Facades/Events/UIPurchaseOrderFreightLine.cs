/*
 * Wraps an IPurchaseOrderFreightLine as a UI freight line on top of UIPurchaseOrderFinancialLine,
 * with a typed business object view and logic that moves or recalculates amounts when the currency
 * switches between local and foreign.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseOrderFreightLine : UIPurchaseOrderFinancialLine, IUIEntity<IPurchaseOrderFreightLine>
    {
        private IPurchaseOrderFreightLine _freightLine;

        #region Constructors

        public UIPurchaseOrderFreightLine()
        {
        }

        public UIPurchaseOrderFreightLine(IPurchaseOrderFreightLine purchaseOrderLine)
            : base(purchaseOrderLine)
        {
        }

        #endregion

        #region Overrides

        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            _freightLine = BusinessObject;
        }

        #endregion

        #region Implementation of IUIEntity<IPurchaseOrderFreightLine>

        public new IPurchaseOrderFreightLine BusinessObject
        {
            get { return base.BusinessObject as IPurchaseOrderFreightLine; }
        }

        public void InjectBusinessObject(IPurchaseOrderFreightLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public void HandleCurrencyChange(bool wasLocalCurrency, bool isLocalCurrency)
        {
            // Local to foreign: the existing local amount is carried over as the foreign amount.
            if (wasLocalCurrency && !isLocalCurrency)
            {
                AmountForeign = Amount;
            }

            if (!wasLocalCurrency & isLocalCurrency)
            {
                // Foreign to local: the foreign amount is cleared, and its value becomes the local
                // amount.
                decimal tempValue = AmountForeign;
                AmountForeign = decimal.Zero;
                Amount = tempValue;
            }

            // Foreign to foreign: tax is recalculated, then the local amount is derived again from
            // the foreign one. Local to local matches none of the three checks and changes
            // nothing.
            if (!wasLocalCurrency && !isLocalCurrency)
            {
                CalculateTaxAmount();
                CalculateLocalAmountFromForeignAmount();
            }
        }

        #endregion
    }
}
