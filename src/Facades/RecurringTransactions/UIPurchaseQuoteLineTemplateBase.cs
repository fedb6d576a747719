/*
 * Thin facade over a purchase quote line template. It only passes the business object to UIEntity.
 */
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPurchaseQuoteLineTemplateBase : UIEntity<IPurchaseQuoteLineTemplateBase>
    {
        public UIPurchaseQuoteLineTemplateBase(IPurchaseQuoteLineTemplateBase lineTemplate)
            : base(lineTemplate)
        { }
    }
}
