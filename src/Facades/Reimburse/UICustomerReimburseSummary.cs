/*
 * Wraps a customer reimbursement summary row for a checkable UI list, exposing the row's fields
 * read-only and holding the reimbursement choices made for it. Checking a row sets
 * ReimburseAmount. For purchase rows with an item and a unit count, it uses the item's
 * tax-inclusive sell price times the units when the item is sold at a non-zero price; otherwise it
 * uses the row's Cost. Unchecking clears the amount. GetActivityOrItemId reports the chosen
 * activity's id, or the item's id when no activity is set.
 */
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.TimeBilling;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Reimburse
{
    public class UICustomerReimburseSummary : UIObject<ICustomerReimburseSummary>, IUICheckable
    {
        private UICard _card;
        private bool _checked;

        public UICustomerReimburseSummary(ICustomerReimburseSummary summary) : base(summary) { }

        /// <summary>
        /// Prefers ReimburseActivity over ReimburseItem. It throws HuxleyUIException when neither
        /// has been assigned, so callers must set one first.
        /// </summary>
        public int GetActivityOrItemId()
        {
            if (ReimburseActivity == null && ReimburseItem == null)
            {
                throw new HuxleyUIException(VALNEVIK.Huxley.UI.API.Enums.UIExceptionCode.NullItemAndActivity);
            }
            return ReimburseActivity == null ? ReimburseItem.Id : ReimburseActivity.Id;
        }

        #region ICustomerReimburseSummary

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

        public decimal? Cost
        {
            get { return BusinessObject.Cost; }
        }

        [BusinessEntityPropertyMapping("CardId")]
        public UICard Card
        {
            get
            {
                // Built from CardId on first read and cached. A null build result is retried on
                // the next read.
                if (_card == null)
                {
                    _card = this.BuildUIObject<IIntCardService, ICard, UICard>(BusinessObject.CardId);
                }
                return _card;
            }
        }

        public int JobId
        {
            get { return BusinessObject.JobId; }
        }

        public Type DomainType
        {
            get { return BusinessObject.DomainType; }
        }

        public int? ItemId
        {
            get { return BusinessObject.ItemId; }
        }

        public decimal? UnitCount
        {
            get { return BusinessObject.UnitCount; }
        }
        #endregion

        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                // Each check recomputes the amount, overwriting any value assigned to
                // ReimburseAmount directly.
                if (_checked)
                {
                    // Compares the exact type, so any other type reported for the row skips the
                    // item pricing.
                    if (DomainType == typeof(IPurchaseEvent))
                    {
                        if (ItemId.HasValue && UnitCount != null)
                        {
                            var item = this.BuildUIObject<IIntItemService, IItem, UIItem>(ItemId.Value);
                            if (item != null && item.IsSold && item.SellPriceIncTax != decimal.Zero)
                            {
                                // For example, 3 units of an item selling at 12.50 including tax
                                // gives 37.50, which replaces the row's Cost.
                                ReimburseAmount = item.SellPriceIncTax * UnitCount.Value;
                                return;
                            }
                        }
                    }
                    // Fallback for non-purchase rows, purchase rows missing an item or unit count,
                    // and items that are not sold or sell at zero. Cost itself may be null.
                    ReimburseAmount = Cost;
                }
                else
                {
                    // Clearing the amount means a later check rebuilds the item and recomputes
                    // from its current price.
                    ReimburseAmount = null;
                }
            }
        }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Set by Checked but also writable directly. The four properties below are plain holders
        /// the UI fills in, and GetActivityOrItemId reads two of them.
        /// </summary>
        public decimal? ReimburseAmount { get; set; }
        public UIAccount ReimburseAccount { get; set; }
        public UIItem ReimburseItem { get; set; }
        public UIItemActivityLookup ReimburseActivityItem { get; set; }
        public UIActivity ReimburseActivity { get; set; }
    }
}
