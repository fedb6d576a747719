/*
 * Wraps a purchase-quote line business object for the UI, forwarding Description to it and keeping
 * the last default description separately. The parent quote is set later through
 * InjectParentUIQuote, so ParentPurchase is null before that call. The line kind is read from the
 * runtime class name, and OnCurrencyChanged is an empty hook that subclasses may override when the
 * currency switches between local and foreign.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Accounting.ItemTracking;
using VALNEVIK.Huxley.API.Services.Tax;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Interfaces;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseQuoteLineBase : UIEntity<IPurchaseQuoteLineBase>,IUIEnterPurchasesLineBase
    {
        private string _defaultDescription;

        protected UIPurchaseQuote _parentPurchase;

        public UIPurchaseQuoteLineBase()
        {
        }

        public UIPurchaseQuoteLineBase(IPurchaseQuoteLineBase purchaseLine) : base(purchaseLine)
        {
        }

        public string Description
        {
            get { return BusinessObject.Description; }
            set { BusinessObject.Description = value; }
        }

        public string DefaultDescription
        {
            get { return _defaultDescription; }
            set
            {
                // Description is written first and then read back, so the stored default is what
                // the business object reports after the assignment.
                Description = value;
                _defaultDescription = Description;
            }
        }

        public void InjectParentUIQuote(UIPurchaseQuote quoteObject)
        {
            _parentPurchase = quoteObject;
        }

        protected UIPurchaseQuote ParentPurchase
        {
            get { return _parentPurchase; }
        }

        /// <summary>
        /// Null when the current Context is not an IEnterPurchaseContext, because of the as-cast.
        /// </summary>
        protected IEnterPurchaseContext ParentContext
        {
            get { return Context as IEnterPurchaseContext; }
        }

        /// <summary>
        /// Null when there is no enter-purchase context or when its container is not a purchase
        /// quote container.
        /// </summary>
        protected IPurchaseQuoteContainer ParentContainer
        {
            get
            {

                if (ParentContext == null)
                {
                    return null;
                }
                return ParentContext.GetContainerObject() as IPurchaseQuoteContainer;
            }
        }

        /// <summary>
        /// Does nothing here; an overriding class is told whether the quote was, and now is, in
        /// local currency.
        /// </summary>
        public virtual void OnCurrencyChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
        }

        public EnterPurchasesLineTypes LineType
        {
            get
            {
                // Header is checked before SubTotal, so UIPurchaseQuoteSubTotalLine yields
                // SubTotal and a name with neither word yields Details.
                var desc = GetType().Name;

                if (desc.Contains("Header"))
                {
                    return EnterPurchasesLineTypes.Header;
                }
                if (desc.Contains("SubTotal"))
                {
                    return EnterPurchasesLineTypes.SubTotal;
                }
                return EnterPurchasesLineTypes.Details;
            }
        }

        public bool IsDetail
        {
            get { return LineType == EnterPurchasesLineTypes.Details; }
        }
    }

}
