/*
 * Wraps a personal card in the UICard facade and meets IUIEntity<IPersonal> by re-exposing
 * BusinessObject typed as IPersonal and passing injection on to the base.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UIPersonal : UICard, IUIEntity<IPersonal>
    {
        public UIPersonal(IPersonal personal) : base(personal)
        {
        }

        #region IUIEntity<IPersonal> Members

        new public IPersonal BusinessObject
        {
            get
            {
                // The as cast yields null if the base object is not an IPersonal, rather than
                // throwing.
                return base.BusinessObject as IPersonal;
            }
        }

        public void InjectBusinessObject(IPersonal businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion
    }
}
