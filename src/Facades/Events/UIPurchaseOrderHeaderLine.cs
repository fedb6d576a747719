/*
 * Wraps an IPurchaseOrderHeaderLine business object as a UI purchase order header line, giving a
 * typed view of the object that UIPurchaseOrderLineBase holds.
 */
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseOrderHeaderLine : UIPurchaseOrderLineBase, IUIEntity<IPurchaseOrderHeaderLine>
    {
        private IPurchaseOrderHeaderLine _headerLine;

        #region Constructors

        public UIPurchaseOrderHeaderLine()
        {
        }

        public UIPurchaseOrderHeaderLine(IPurchaseOrderHeaderLine purchaseOrderLine)
            : base(purchaseOrderLine)
        {
        }

        #endregion

        #region Overrides

        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            // Refreshes the typed field after the base handling, so it matches the business object
            // now held.
            _headerLine = BusinessObject;
        }

        #endregion

        #region Implementation of IUIEntity<IPurchaseOrderHeaderLine>

        public new IPurchaseOrderHeaderLine BusinessObject
        {
            // The as cast gives null if the held object is not an IPurchaseOrderHeaderLine.
            get { return base.BusinessObject as IPurchaseOrderHeaderLine; }
        }

        public void InjectBusinessObject(IPurchaseOrderHeaderLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion
    }
}
