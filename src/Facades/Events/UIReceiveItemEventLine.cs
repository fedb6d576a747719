/*
 * Thin wrapper over a receive-item-event line that reads and writes its unit count straight
 * through. Receive-event lines map their ReceiveUnitCount to this UnitCount property.
 */
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    ///<summary>
    /// UI Object Facade for ReceiveItemEventLine
    ///</summary>
    public class UIReceiveItemEventLine : UIEntity<IReceiveItemEventLine>
    {
        public UIReceiveItemEventLine()
        {
        }

        public UIReceiveItemEventLine(IReceiveItemEventLine riLine)
            : base(riLine)
        {
        }

        #region Instance properties

        public decimal UnitCount
        {
            get
            {
                return BusinessObject.UnitCount;
            }
            set
            {
                BusinessObject.UnitCount = value;
            }
        }
        #endregion //Instance properties
    }
}
