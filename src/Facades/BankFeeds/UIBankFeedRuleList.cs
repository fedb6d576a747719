/*
 * Typed UI list of bank feed rules; both constructors defer to the base list, and the second fills
 * it from the given rules.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.BankFeeds
{
    using System.Collections.Generic;
    using VALNEVIK.Huxley.API.BankFeeds;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Banking;

    public class UIBankFeedRuleList : UIEntityList<UIBankFeedRule, IBankFeedRule>
    {
        public UIBankFeedRuleList()
        {
        }

        public UIBankFeedRuleList(IEnumerable<IBankFeedRule> rule)
            : base(rule)
        {
        }
    }
}
