/*
 * A journal-transaction facade list that can also give the balance just before any row. That
 * balance is the previous row's RunningBalance, or a stored starting balance for the first row.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CashTransactions
{
    public class UIJournalTransactionList : UIEntityList<UIJournalTransaction, IJournalTransaction>
    {		
        /// <summary>
        /// Stays 0 until SetBeginningBalance is called, so a first row then sees a zero previous
        /// balance.
        /// </summary>
        private decimal _startingBalance;
        public UIJournalTransactionList()
		{
		}

		public UIJournalTransactionList(IEnumerable<IJournalTransaction> journalTransactionList) : base(journalTransactionList)
		{
		}

        public void SetBeginningBalance(decimal bal)
        {
            _startingBalance = bal;
        }

        /// <summary>
        /// An index of 0 (first row) or -1 (row not in this list) both fall through to the starting
        /// balance. For example, with rows A then B, asking for B returns A.RunningBalance.
        /// </summary>
        internal decimal GetPreviousBalance(UIJournalTransaction trans)
        {
            var index = IndexOf(trans);
            if (index > 0)
            {
                return this[index - 1].RunningBalance;
            }

            return _startingBalance;
        }        
    }
 
 
}
