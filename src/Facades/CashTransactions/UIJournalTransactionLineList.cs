namespace VALNEVIK.Huxley.UI.Model.Facades.CashTransactions
{
    using System.Collections.Generic;
    
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using CoreEntities = VALNEVIK.Huxley.API.Entities;

    /// <summary>
    ///     Represents a UI wrapper for a list of Journal Transaction Line.
    /// </summary>
    public class UIJournalTransactionLineList : UIEntityList<UIJournalTransactionLine, CoreEntities.IJournalLine>
    {
        /// <summary>
        /// Creates an empty list; lines can be added later.
        /// </summary>
        public UIJournalTransactionLineList()
            : base()
        { }

        /// <summary>
        ///     Creates a new instance of the UIJournalTransactionLineList class.
        /// </summary>
        /// <param name="journalTransactionLineList">The business objects.</param>
        public UIJournalTransactionLineList(IEnumerable<CoreEntities.IJournalLine> journalTransactionLineList)
            : base(journalTransactionLineList)
        { }
    }
}
