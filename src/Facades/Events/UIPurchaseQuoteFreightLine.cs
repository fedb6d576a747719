/*
 * Wraps a purchase quote freight line for the UI on top of the quote financial line base,
 * narrowing BusinessObject to the freight-line type and keeping a typed copy after each object
 * change. HandleCurrencyChange moves amounts between the local and foreign fields when the
 * parent's currency switches.
 */
#region Using Statements

using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;

#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseQuoteFreightLine : UIPurchaseQuoteFinancialLine, IUIEntity<IPurchaseQuoteFreightLine>
    {
        #region Constructor
        public UIPurchaseQuoteFreightLine()
        {
        }

        public UIPurchaseQuoteFreightLine(IPurchaseQuoteFreightLine purchaseQuoteLine)
            : base(purchaseQuoteLine)
        {
            
        }

        #endregion

        #region Params

        private IPurchaseQuoteFreightLine _freightLine;

        #endregion

        #region Override

        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            _freightLine = BusinessObject;
        }

        #endregion

        #region IUIEntity Implementation

        #region General

        public new IPurchaseQuoteFreightLine BusinessObject
        {
            // The `as` cast yields null rather than throwing when the base object is not a freight
            // line.
            get { return base.BusinessObject as IPurchaseQuoteFreightLine; }
        }

        public void InjectBusinessObject(IPurchaseQuoteFreightLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion
        #endregion

        /// <summary>
        /// The three conditions are disjoint, so at most one branch runs; local to local changes
        /// nothing.
        /// </summary>
        public void HandleCurrencyChange(bool wasLocalCurrency, bool isLocalCurrency)
        {
            if (wasLocalCurrency && !isLocalCurrency)
            {
                AmountForeign = Amount;
            }

            if ((!wasLocalCurrency) && isLocalCurrency)
            {
                // The foreign figure is saved and AmountForeign zeroed before Amount is set. For
                // example, AmountForeign 50 ends as Amount 50 and AmountForeign 0.
                var originalAmountForeign = AmountForeign;
                AmountForeign = 0;
                Amount = originalAmountForeign;
            }

            if (!wasLocalCurrency && !isLocalCurrency)
            {
                // Foreign to foreign: tax is recalculated first, then the local amount is derived
                // from the foreign one.
                CalculateTaxAmount();
                CalculateLocalAmountFromForeignAmount();
            }
        }
    }
}
