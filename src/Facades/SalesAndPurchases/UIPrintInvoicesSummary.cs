/*
 * Wraps an invoice print summary for a checkable list row. Most properties read straight through
 * to the wrapped business object. Id goes through a cast to IEntity, and Amount builds a
 * UISummaryAmount from the business object's amount. Checked and ReadOnly are held on the wrapper
 * itself, not on the business object.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    public class UIPrintInvoicesSummary : UIObject<IPrintInvoicesSummary>, IUICheckable
    {
        public UIPrintInvoicesSummary(IPrintInvoicesSummary summary) : base(summary)
        {
        }

        public int Id
        {
            // The cast throws InvalidCastException if the wrapped object does not also implement
            // IEntity.
            get { return ((IEntity)BusinessObject).Id; }
        }

        public Guid InvoiceUid
        {
            get { return BusinessObject.Uid; }
        }

        public string Payee
        {
            get { return BusinessObject.Payee; }
        }

        public IUIAmount Amount
        {
            get
            {
                // A new UISummaryAmount is built on every read, so two reads return two different
                // instances with the same amount.
                var amount = new UISummaryAmount
                    (
                    Context,
                    null,
                    null,
                    BusinessObject.Amount,
                    0
                    );

                return amount;
            }

        }

        public decimal? AmountForeign
        {
            get { return BusinessObject.AmountForeign; }
        }

        public String ForeignCurrency
        {
            get { return BusinessObject.ForeignCurrencyCode; }
        }

        public int CardId
        {
            get { return BusinessObject.CardId; }
        }

        public string InvoiceNumber
        {
            get { return BusinessObject.InvoiceNumber; }
        }

        public DateTime DateOccurred
        {
            get { return BusinessObject.DateOccurred; }
        }

        public PrintSource Type
        {
            get { return BusinessObject.Type; }
        }

        /// <summary>
        /// Plain wrapper state: setting it changes nothing on the business object and marks nothing
        /// dirty.
        /// </summary>
        public bool Checked { get; set; }

        public bool ReadOnly { get; set; }
    }
}
