/*
 * Wraps a purchase-order line business object for the UI, forwarding Description and LineNumber to
 * it and keeping the last default description separately. The parent order is set later through
 * InjectParentUIOrder, so ParentPurchase is null before that call. The line kind comes from the
 * runtime class name, and OnCurrencyChanged is an empty hook that subclasses may override to react
 * to a switch between local and foreign currency.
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
    public class UIPurchaseOrderLineBase : UIEntity<IPurchaseOrderLineBase>, IUIEnterPurchasesLineBase
    {
        private string _defaultDescription;

        protected UIPurchaseOrder _parentPurchase;

        public UIPurchaseOrderLineBase()
        {
        }

        public UIPurchaseOrderLineBase(IPurchaseOrderLineBase purchaseLine) : base(purchaseLine)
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

        public void InjectParentUIOrder(UIPurchaseOrder orderObject)
        {
            _parentPurchase = orderObject;
        }

        protected UIPurchaseOrder ParentPurchase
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
        /// order container.
        /// </summary>
        protected IPurchaseOrderContainer ParentContainer
        {
            get
            {
                if (ParentContext == null)
                {
                    return null;
                }
                return ParentContext.GetContainerObject() as IPurchaseOrderContainer;
            }
        }

        public int LineNumber
        {
            get { return BusinessObject.LineNumber; }
            set { BusinessObject.LineNumber = value; }
        }

        public EnterPurchasesLineTypes LineType
        {
            get
            {
                // Header is checked before SubTotal, so a class name holding both counts as
                // Header; names with neither word count as Details.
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
        

        /// <summary>
        /// Does nothing here; an overriding class is told whether the purchase was, and now is, in
        /// local currency.
        /// </summary>
        public virtual void OnCurrencyChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
        }
    }

}
