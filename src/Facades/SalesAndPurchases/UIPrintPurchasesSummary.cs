/*
 * Wraps one purchase summary row for the print/send selection list. Each data property reads
 * straight through to the wrapped IPrintPurchasesSummary and has no setter. The only state this
 * class keeps itself is the row's Checked and ReadOnly flags for the list.
 */
using System;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    [Serializable]
    public class UIPrintPurchasesSummary : UIObject<IPrintPurchasesSummary>, IUICheckable
    {
        #region " Construtors "

        /// <summary>
        /// base constructor
        /// </summary>
        /// <param name="summary"></param>
        public UIPrintPurchasesSummary(IPrintPurchasesSummary summary)
            : base(summary)
        {
        }
        #endregion

        #region IInvoicePrintSelectionSummary Members

        /// <summary>
        /// None of these values is cached; each access reads the wrapped summary again, so they
        /// follow any change to it.
        /// </summary>
        public int Id
        {
            get
            {
                return this.BusinessObject.Id;
            }
        }

        public string Supplier
        {
            get
            {
                return this.BusinessObject.Supplier;
            }
        }

        public decimal Amount
        {
            get
            {
                return this.BusinessObject.Amount;
            }
        }

        /// <summary>
        /// Stays null when the wrapped summary has no foreign amount. It is shown alongside
        /// ForeignCurrencyCode.
        /// </summary>
        public decimal? AmountForeign
        {
            get
            {
                return this.BusinessObject.AmountForeign;
            }
        }
        public string ForeignCurrencyCode
        {
            get
            {
                return this.BusinessObject.ForeignCurrencyCode;
            }
        }

        public int CardId
        {
            get
            {
                return this.BusinessObject.CardId;
            }
        }

        public string PurchaseNumber
        {
            get
            {
                return this.BusinessObject.PurchaseNumber;
            }
        }

        public DateTime DateOccurred
        {
            get
            {
                return this.BusinessObject.DateOccurred;
            }
        }

        public PrintSource Type
        {
            get
            {
                return this.BusinessObject.Type;
            }
        }

        #endregion
        #region IUICheckable Members

        /// <summary>
        /// Checked and ReadOnly are plain flags held only on this wrapper; setting them changes
        /// nothing in the wrapped summary and raises no change notification.
        /// </summary>
        public bool Checked
        {
            get;set;
        }

        public bool ReadOnly
        {
            get;set;
        }

        #endregion
    }
    
}
