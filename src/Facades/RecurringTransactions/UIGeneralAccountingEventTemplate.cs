/*
 * Facade over a general accounting event template, with its service type given to UITemplate. It
 * wraps each line of the template in a UIGeneralAccountingEventLineTemplate and reports no card
 * id.
 */
using System.Collections.Generic;
using System.Linq;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIGeneralAccountingEventTemplate :
                       UITemplate<IGeneralAccountingEventTemplate, IGeneralAccountingEventTemplateService>
    {
        public UIGeneralAccountingEventTemplate() : base(null)
        {
        }

        public UIGeneralAccountingEventTemplate(IGeneralAccountingEventTemplate template)
            : base(template)
        {
        }

        public IList<UIGeneralAccountingEventLineTemplate> Lines
        {
            get
            {
                // Builds a new list with new wrappers on every read, so adding to or removing from
                // the returned list does not change BusinessObject.Lines; no lines gives an empty
                // list.
                return
                    BusinessObject.Lines.Select(
                        line => new UIGeneralAccountingEventLineTemplate(line)).ToList();
            }
        }

        /// <summary>
        /// Always null, and SetCardId below discards whatever value it is given.
        /// </summary>
        protected override int? GetCardId()
        {
            return null;
        }

        protected override void SetCardId(int? value)
        {
            // Do Nothing
        }
    }
}
