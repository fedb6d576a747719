/*
 * Thin facade over a sale quote line template. It only passes the business object to UIEntity.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UISaleQuoteLineTemplateBase
        : UIEntity<ISaleQuoteLineTemplateBase>
    {
        public UISaleQuoteLineTemplateBase(ISaleQuoteLineTemplateBase lineTemplate)
            : base(lineTemplate)
        { }
    }
}
