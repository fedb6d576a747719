/*
 * Shows a card summary as a checkable row in a mailing-label selection. It passes the summary's
 * fields through and adds a localised type name. The checked and read-only state is held only on
 * this wrapper.
 */
using System.ComponentModel;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Local;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UICreateMailingLabelSummary : UIObject<ICardSummary>, IUICheckable
    {

        public UICreateMailingLabelSummary(ICardSummary summary)
            : base(summary)
        {

        }

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public string CardID
        {
            get { return BusinessObject.CardID; }
        }

        public string CardName
        {
            get { return BusinessObject.CardName; }
        }

        public bool IsInactive
        {
            get { return BusinessObject.IsInactive; }
        }

        public decimal? CurrentBalance
        {
            get
            {
                // Employee and Club cards report no balance (null); every other card type passes
                // its balance through.
                if (Type == CardType.Employee || Type == CardType.Club)
                {
                    return null;
                }

                return BusinessObject.CurrentBalance;
            }
        }
        #region IUICheckable Members

        /// <summary>
        /// This state lives only on this wrapper, not on the business object, so it is lost if the
        /// wrapper is rebuilt.
        /// </summary>
        public bool Checked { get; set; }
        public bool ReadOnly { get; set; }

        #endregion

        public CardType Type
        {
            get { return BusinessObject.Type; }
        }

        public string StringType
        {
            // Needs a non-null Context, because the localised text depends on its product profile.
            get { return Type.GetLocalisedText(Context.ProductProfile); }
        }

        public string Phone
        {
            get { return BusinessObject.Phone; }
        }
    }
}
