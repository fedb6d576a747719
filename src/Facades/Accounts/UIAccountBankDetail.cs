/*
 * Exposes an account's bank detail to the UI, passing each property straight through to the
 * wrapped IAccountBankDetail; the first three are mapped to business entity property names. The
 * nested bank details are wrapped as UIBankingDetails on the first read of Bank, and that wrapper
 * is reused afterwards.
 */
using VALNEVIK.Huxley.API.Common;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UIAccountBankDetail : UIObject<IAccountBankDetail>
    {
        private UIBankingDetails _bank;

        public UIAccountBankDetail(IAccountBankDetail bankDetails) : base(bankDetails) { }

        [BusinessEntityPropertyMapping("CompanyTradingName")]
        public string CompanyTradingName
        {
            get { return BusinessObject.CompanyTradingName; }
            set { BusinessObject.CompanyTradingName = value; }
        }

        [BusinessEntityPropertyMapping("BankCode")]
        public string BankCode
        {
            get { return BusinessObject.BankCode; }
            set { BusinessObject.BankCode = value; }
        } 

        [BusinessEntityPropertyMapping("DirectEntryUserId")]
        public string DirectEntryUserId
        {
            get { return BusinessObject.DirectEntryUserId; }
            set { BusinessObject.DirectEntryUserId = value; }
        }
        /// <summary>
        /// Not attribute-mapped, unlike the three properties above.
        /// </summary>
        public bool IncludeSelfBalancingTransaction
        {
            get { return BusinessObject.IncludeSelfBalancingTransaction; }
            set { BusinessObject.IncludeSelfBalancingTransaction = value; }
        }

        public bool CreateBankFile
        {
            get { return BusinessObject.CreateBankFile; }
            set { BusinessObject.CreateBankFile = value; }
        }

        public UIBankingDetails Bank
        {
            get
            {
                if (_bank == null)
                {
                    // The wrapper is cached, so it reflects the BankDetails object present at the
                    // first read.
                    _bank = this.BuildUIObject<IBankingDetails, UIBankingDetails>(BusinessObject.BankDetails);
                }
                return _bank;
            }
        }
    }
}
