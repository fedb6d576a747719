/*
 * Checkable email entry for a location; ReadOnly always reads false and ignores writes, so an
 * entry never reports as read-only.
 */
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UIEmailAddress : IUICheckable
    {
        public bool WasInUse;

        #region IUICheckable Members

        public bool Checked { get; set; }

        public bool ReadOnly { get { return false; } set { } }

        #endregion

        public string LocationName { get; set; }

        public string EmailAddress { get; set; }
    }
}
