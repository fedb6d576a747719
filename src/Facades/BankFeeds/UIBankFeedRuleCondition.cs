/*
 * Wraps a bank feed rule condition for the UI, presenting its stored integer field and match codes
 * as enums and passing the value text straight through.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.BankFeeds
{
    using VALNEVIK.Huxley.API.BankFeeds;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UIBankFeedRuleCondition : UIEntity<IBankFeedRuleCondition>
    {
        public UIBankFeedRuleCondition(IBankFeedRuleCondition condition) : base(condition)
        {
        }

        public BankFeedRuleCriteriaField CriteriaField
        {
            get
            {
                // Casting reads the enum's underlying int, and the setter stores it back the same
                // way. A stored int with no matching enum member still casts without error and
                // comes back as an undefined enum value.
                return (BankFeedRuleCriteriaField)this.BusinessObject.CriteriaField;
            }

            set
            {
                this.BusinessObject.CriteriaField = (int)value;
            }
        }

        public BankFeedRuleCriteriaMatch CriteriaMatch
        {
            get
            {
                return (BankFeedRuleCriteriaMatch)this.BusinessObject.CriteriaMatch;
            }

            set
            {
                this.BusinessObject.CriteriaMatch = (int)value;
            }
        }

        public string CriteriaValue
        {
            get
            {
                return this.BusinessObject.CriteriaValue;
            }

            set
            {
                this.BusinessObject.CriteriaValue = value;
            }        
        }
    }
}
