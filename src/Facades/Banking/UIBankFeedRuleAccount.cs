/*
 * Wraps a bank feed rule account for the UI, exposing its account id as an account lookup that is
 * built lazily and cached.
 */
using VALNEVIK.Huxley.API.Attributes;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIBankFeedRuleAccount : UIEntity<IBankFeedRuleAccount>
    {
        public UIBankFeedRuleAccount(IBankFeedRuleAccount account)
            : base(account)
        {
        }

        private UIAccountLookup _accountLookup;
        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccountLookup AccountLookup
        {
            get
            {
                // An AccountId of 0 builds no lookup, and clearing the lookup writes 0 back, so 0
                // marks the no-account state.
                if (_accountLookup == null && BusinessObject.AccountId != 0)
                {
                    _accountLookup = BuildLookup<UIAccountLookup, Presentation.API.PresentationEntities.IAccountLookup>(BusinessObject.AccountId);
                }

                return _accountLookup;
            }
            set
            {
                // The field is stored first, so the getter returns this same instance afterwards.
                _accountLookup = value;
                if (value != null)
                {
                    BusinessObject.AccountId = value.Id;
                }
                else
                {
                    BusinessObject.AccountId = default(int);
                }

            }
        }
    }
}
