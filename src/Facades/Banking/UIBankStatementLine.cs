/*
 * Read-only UI view of one IBankStatementLine: most properties read straight through to the
 * wrapped line, each tagged with the business property name it maps to. Matched adds a local
 * override on top of the line's own flag. Withdrawal and Deposit split the single Amount into two
 * nullable columns according to the IsCredit flag.
 */
using System;

using VALNEVIK.Huxley.API.Services.Banking;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.CashTransactions;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIBankStatementLine : UIObject<IBankStatementLine>
    {
        /// <summary>
        /// Local override for Matched; once true, reads return true regardless of the wrapped line.
        /// </summary>
        private bool _matched;
        private UIJournalTransactionLine _partialMatchedTransactions;

        public UIBankStatementLine(IBankStatementLine bankStatementLine)
            : base(bankStatementLine)
        {
        }

        [BusinessEntityPropertyMapping("Date")]
        public DateTime Date
        {
            get { return BusinessObject.Date; }
        }

        [BusinessEntityPropertyMapping("Amount")]
        public decimal Amount
        {
            get { return BusinessObject.Amount; }
        }

        [BusinessEntityPropertyMapping("Description")]
        public string Description
        {
            get { return BusinessObject.Description; }
        }

        [BusinessEntityPropertyMapping("IsCredit")]
        public bool IsCredit
        {
            get { return BusinessObject.IsCredit; }
        }

        [BusinessEntityPropertyMapping("Reference")]
        public string Reference
        {
            get { return BusinessObject.Reference; }
        }

        [BusinessEntityPropertyMapping("OtherParty")]
        public string OtherParty
        {
            get { return BusinessObject.OtherParty; }
        }

        [BusinessEntityPropertyMapping("Particulars")]
        public string Particulars
        {
            get { return BusinessObject.Particulars; }
        }

        [BusinessEntityPropertyMapping("Memo")]
        public string Memo
        {
            get { return BusinessObject.Memo; }
        }

        [BusinessEntityPropertyMapping("Payee")]
        public string Payee
        {
            get { return BusinessObject.Payee; }
        }
        [BusinessEntityPropertyMapping("Code")]
        public string Code
        {
            get { return BusinessObject.Code; }
        }
        [BusinessEntityPropertyMapping("SecondaryReference")]
        public string SecondaryReference
        {
            get { return BusinessObject.SecondaryReference; }
        }

        [BusinessEntityPropertyMapping("Matched")]
        public bool Matched
        {
            // While the local flag is false, each read falls back to the wrapped line's Matched
            // and caches a true result. Setting true therefore overrides the line, while setting
            // false leaves the answer to the line's own value.
            get
            {
                if (!_matched)
                {
                    _matched = BusinessObject.Matched;
                }
                return _matched;
            }
            set
            {
                _matched = value;
            }
        }

        [BusinessEntityPropertyMapping("PartialMatchedTransactions")]
        public UIJournalTransactionLine PartialMatchedTransactions
        {
            get
            {
                if (_partialMatchedTransactions == null)
                {
                   _partialMatchedTransactions = null;
                }
                return _partialMatchedTransactions;
            }
        }

        /// <summary>
        /// A debit line shows its Amount here and null in Deposit; for example, a non-credit line
        /// of 50.00 gives Withdrawal 50.00 and Deposit null.
        /// </summary>
        public decimal? Withdrawal
        {
            get
            {
                return IsCredit ? null : (decimal?)Amount;
            }
        }

        /// <summary>
        /// Mirror of Withdrawal: only credit lines show their Amount, so each line fills exactly
        /// one of the two columns.
        /// </summary>
        public decimal? Deposit
        {
            get
            {
                return IsCredit ? (decimal?)Amount : null;
            }
        }

    }
}
