/*
 * Typed list of flat journal-transaction facades built over IJournalTransaction entities; both
 * constructors pass straight to the UIEntityList base, one starting empty and one from a sequence.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.CashTransactions
{
    public class UIJournalTransactionFlatList : UIEntityList<UIJournalTransactionFlat, IJournalTransaction>
    {
        public UIJournalTransactionFlatList()
		{
		}

		public UIJournalTransactionFlatList(IEnumerable<IJournalTransaction> journalTransactionList) : base(journalTransactionList)
		{
		}
    }
 
}
