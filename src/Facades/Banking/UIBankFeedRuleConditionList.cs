/*
 * Wraps bank feed rule condition business objects as a UI entity list of UIBankFeedRuleCondition
 * facades, either empty or built from an existing list.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.BankFeeds;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIBankFeedRuleConditionList : UIEntityList<UIBankFeedRuleCondition, IBankFeedRuleCondition>
    {
        public UIBankFeedRuleConditionList()
        {
        }

        public UIBankFeedRuleConditionList(IList<IBankFeedRuleCondition> bankFeedRuleCondition) 
            : base(bankFeedRuleCondition)
        {
        }
    }
}
