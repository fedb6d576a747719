/*
 * Wraps an IPurchaseEventHeaderLine business object as a UI purchase event header line, giving a
 * typed view of the object that UIPurchaseEventLineBase holds.
 */
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseEventHeaderLine : UIPurchaseEventLineBase, IUIEntity<IPurchaseEventHeaderLine>
    {
        private IPurchaseEventHeaderLine _headerLine;

        #region Constructors

        public UIPurchaseEventHeaderLine()
        {
        }

        public UIPurchaseEventHeaderLine(IPurchaseEventHeaderLine purchaseEventLine)
            : base(purchaseEventLine)
        {
        }

        #endregion

        #region Overrides

        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            // Re-reads the typed object after the base handling, so the field follows the current
            // business object.
            _headerLine = BusinessObject;
        }

        #endregion

        #region Implementation of IUIEntity<IPurchaseEventHeaderLine>

        public new IPurchaseEventHeaderLine BusinessObject
        {
            // The as cast yields null when the stored object is not an IPurchaseEventHeaderLine.
            get { return base.BusinessObject as IPurchaseEventHeaderLine; }
        }

        public void InjectBusinessObject(IPurchaseEventHeaderLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion
    }
}
