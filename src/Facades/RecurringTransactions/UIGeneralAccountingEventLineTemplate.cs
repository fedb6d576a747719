/*
 * Wraps one general accounting line template for the UI, adding nothing to UIEntity;
 * UIGeneralAccountingEventTemplate.Lines builds one per line.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Entities;


namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIGeneralAccountingEventLineTemplate : UIEntity<IGeneralAccountingEventLineTemplate>
    {
        public  UIGeneralAccountingEventLineTemplate(IGeneralAccountingEventLineTemplate lineTemplate)
            : base(lineTemplate)
        {
        }
    }
}
