/*
 * Wraps an IPurchaseQuoteHeaderLine business object as a UI purchase quote header line, giving a
 * typed view of the object that UIPurchaseQuoteLineBase holds.
 */
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseQuoteHeaderLine : UIPurchaseQuoteLineBase, IUIEntity<IPurchaseQuoteHeaderLine>
    {
        private IPurchaseQuoteHeaderLine _headerLine;

        #region Constructors

        public UIPurchaseQuoteHeaderLine()
        {
        }

        public UIPurchaseQuoteHeaderLine(IPurchaseQuoteHeaderLine purchaseQuoteLine)
            : base(purchaseQuoteLine)
        {
        }

        #endregion

        #region Overrides

        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            // Updates the typed field once the base has processed the change, keeping it in step
            // with the held object.
            _headerLine = BusinessObject;
        }

        #endregion

        #region Implementation of IUIEntity<IPurchaseQuoteHeaderLine>

        public new IPurchaseQuoteHeaderLine BusinessObject
        {
            // Yields null through the as cast when the held object is not an
            // IPurchaseQuoteHeaderLine.
            get { return base.BusinessObject as IPurchaseQuoteHeaderLine; }
        }

        public void InjectBusinessObject(IPurchaseQuoteHeaderLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion
    }
}
