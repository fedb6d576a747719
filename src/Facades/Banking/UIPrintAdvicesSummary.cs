/*
 * Wraps one print-advice summary from the presentation layer as a row for the UI. Its fields are
 * exposed through pass-through getters plus a few formatted views. Checked and ReadOnly live only
 * on this wrapper and are never written to the summary.
 */
using System;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.API.Core;
using PresentationEntities = VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIPrintAdvicesSummary : UIObject<PresentationEntities.IPrintAdvicesSummary>, UI.API.Base.IUICheckable
    {
        public UIPrintAdvicesSummary(PresentationEntities.IPrintAdvicesSummary summary) : base (summary)
        {
        }

        #region IUIPrintAdvicesSummary Members

        public int Id
        {
            get { return ((IEntity)this.BusinessObject).Id; }
        }

        public string ChequeNumber
        {
            get { return this.BusinessObject.ChequeNumber; }
        }


        /// <summary>
        /// Right-aligns the number to a width of eight with spaces, so "123" becomes five spaces
        /// followed by "123"; longer numbers come back unchanged.
        /// </summary>
        public string ChequeNumberPadded
        {
            get { return this.BusinessObject.ChequeNumber.PadLeft(8, ' '); }
        }

        public DateTime? DateOccurred
        {
            get { return this.BusinessObject.DateOccurred; }
        }

        public string DateOccurredDate
        {
            get
            {
                // Returns empty text for a missing date, otherwise the short date form in the
                // current culture.
                if (this.DateOccurred == null)
                    return string.Empty;
                
                return this.DateOccurred.Value.ToShortDateString();
            }
        }

        public string Payee
        {
            get { return this.BusinessObject.Payee; }
        }

        public UI.API.Base.IUIAmount Amount
        {
            // Builds a new amount wrapper on every read from the summary's Amount, passing zero as
            // the last argument.
            get {return new UISummaryAmount(this.Context,null, null, this.BusinessObject.Amount, System.Decimal.Zero); }
        }

        public bool ChequeAlreadyPrinted
        {
            get { return this.BusinessObject.ChequeAlreadyPrinted; }
        }

        public decimal? AmountForeign
        {
            get { return this.BusinessObject.AmountForeign; }
        }

        public string ForeignCurrencyCode
        {
            get { return this.BusinessObject.ForeignCurrencyCode; }
        }

        #endregion


        public bool Checked{get;set;}

        public bool ReadOnly { get; set; }
    }                
}
