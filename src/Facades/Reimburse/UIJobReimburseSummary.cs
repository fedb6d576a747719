/*
 * Wraps a job reimbursement summary row for a checkable UI list, passing its fields through
 * read-only and building its card wrapper on first read. Unlike the customer summary, checking a
 * row only records the flag. No amount is computed, and nothing is written to the wrapped row.
 */
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Reimburse
{
    public class UIJobReimburseSummary : UIObject<IJobReimburseSummary>, IUICheckable
    {
        private UICard _card;

        public UIJobReimburseSummary(IJobReimburseSummary summary) : base(summary) { }

        #region IJobReimburseSummary

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public int EventId
        {
            get { return BusinessObject.EventId; }
        }

        public int LineId
        {
            get { return BusinessObject.LineId; }
        }

        public string SupplierName
        {
            get { return BusinessObject.SupplierName; }
        }

        public string Description
        {
            get { return BusinessObject.Description; }
        }

        public DateTime DateOccurred
        {
            get { return BusinessObject.DateOccurred; }
        }

        public string JobNumber
        {
            get { return BusinessObject.JobNumber; }
        }

        public int JobId
        {
            get { return BusinessObject.JobId; }
        }

        public decimal? Cost
        {
            get { return BusinessObject.Cost; }
        }

        [BusinessEntityPropertyMapping("CardId")]
        public UICard Card
        {
            get
            {
                if (_card == null)
                {
                    // Built from CardId on first read and cached. A null result is retried on the
                    // next read.
                    _card = this.BuildUIObject<IIntCardService, ICard, UICard>(BusinessObject.CardId);
                }
                return _card;
            }
        }

        public Type DomainType
        {
            get { return BusinessObject.DomainType; }
        }

        #endregion

        /// <summary>
        /// Plain flags kept only on this wrapper. Nothing in this class enforces ReadOnly or reacts
        /// to Checked.
        /// </summary>
        public bool Checked { get; set; }
        public bool ReadOnly { get; set; }
    }
}
