/*
 * Wraps a purchase-event line business object for the UI, passing Description straight through to
 * it and keeping the last default description separately. The parent purchase event is supplied
 * later through InjectParentUIEvent rather than by a constructor, so ParentPurchase is null until
 * that call. The line kind comes from the runtime class name, which lets IsDetail and
 * IsHeaderOrSubtotalLine work for every subclass without overriding.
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
    public class UIPurchaseEventLineBase : UIEntity<IPurchaseEventLineBase>, IUIEnterPurchasesLineBase
    {
        private string _defaultDescription;

        protected UIPurchaseEvent _parentPurchase;

        public UIPurchaseEventLineBase()
        {
        }

        public UIPurchaseEventLineBase(IPurchaseEventLineBase purchaseLine) : base(purchaseLine)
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
            // Description is written first and then read back, so the stored default is the value
            // the business object reports after the assignment.
            set
            {
                Description = value;
                _defaultDescription = Description;
            }
        }

        public void InjectParentUIEvent(UIPurchaseEvent eventObject)
        {
            _parentPurchase = eventObject;
        }

        protected UIPurchaseEvent ParentPurchase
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
        /// Null either when there is no enter-purchase context or when its container object is not
        /// a purchase bill container.
        /// </summary>
        protected IPurchaseBillContainer ParentContainer
        {
            get
            {
                if (ParentContext == null)
                {
                    return null;
                }
                return ParentContext.GetContainerObject() as IPurchaseBillContainer;
            }
        }

        public EnterPurchasesLineTypes LineType
        {
            get
            {
                // Header is tested before SubTotal, so a class name holding both words counts as a
                // header; UIPurchaseEventSubTotalLine yields SubTotal, and any name with neither
                // word yields Details.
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

        public bool IsHeaderOrSubtotalLine
        {
            get { return !IsDetail; }
        }
    }
}
