/*
 * Wraps an inventory move event for editing, exposing its date, memo, category and lines. The line
 * list and category are built lazily from the business object and cached. InjectBusinessObject
 * cleans up and drops both caches so they are rebuilt from the new object, and Cleanup passes
 * through to the cached lines. Validation adds a user prompt for a date after today when the user
 * preference asks for it.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Events
{
    public class UIInventoryMoveEvent : UIEntity<IInventoryMoveEvent>
    {
        /// <summary>
        /// Cached bound line list. It is null until Lines is first read, and again after
        /// InjectBusinessObject.
        /// </summary>
        private UIInventoryMoveEventLineList _lines;
        /// <summary>
        /// Cached category wrapper, built from CategoryId on first read and reset by
        /// InjectBusinessObject.
        /// </summary>
        private UICategory _inventoryCategory;

        #region Constructors
        public UIInventoryMoveEvent(IInventoryMoveEvent inventoryEvent) : base(inventoryEvent) { }
        #endregion

        public override void Cleanup()
        {
            if (_lines != null)
            {
                _lines.Cleanup();
            }

            base.Cleanup();
        }

        public new IInventoryMoveEvent BusinessObject
        {
            get
            {
                return base.BusinessObject;
            }
        }

        public void InjectBusinessObject(IInventoryMoveEvent businessObject)
        {
            // The base object is replaced first. The old lines are then cleaned up and both caches
            // cleared, so the next reads reflect the new business object rather than the previous
            // one.
            base.InjectBusinessObject(businessObject);

            if (_lines != null)
            {
                _lines.Cleanup();
                _lines = null;
            }
            _inventoryCategory = null;
        }

        public UIInventoryMoveEventLineList Lines
        {
            get
            {
                if (_lines == null)
                {
                    _lines = BuildUIObject<VALNEVIK.Huxley.API.Entities.Lines.IInventoryMoveEventLine,
                        UIInventoryMoveEventLineList>(this.BusinessObject.Lines);
                    // Gives the list, and every line already in it, this event as parent. Lines
                    // inserted later get it through the list's InsertItem.
                    _lines.InjectParentUIEvent(this);
                }
                return _lines;
            }
        }

        /// <summary>
        /// This is the inventory lines of the event and should only be used for serialization or display purposes.
        /// It will return a list of inventories line that will regenerate when called.
        /// Updating the transaction lines in this list will be discarded when they are changed so modifications to line items must be done through
        /// the Lines property which binds an IBindingList to this object.
        /// </summary>
        public IEnumerable<UIInventoryMoveEventLine> InventoryEventLines
        {
            get
            {
                return BuildUIObject<VALNEVIK.Huxley.API.Entities.Lines.IInventoryMoveEventLine,
                                 UIInventoryMoveEventLineList>(this.BusinessObject.Lines);
            }
        }


        /// <summary>
        /// Maps this property to the business entity name InventoryCategoryId, while the value
        /// itself is stored in CategoryId.
        /// </summary>
        [BusinessEntityPropertyMapping("InventoryCategoryId")]
        public UICategory InventoryCategory
        {
            get
            {
                if (_inventoryCategory == null)
                {
                    _inventoryCategory = BuildUIObject<IIntCategoryService, ICategory, UICategory>(BusinessObject.CategoryId);
                }

                return _inventoryCategory;


            }
            set
            {
                // Caches the given wrapper directly and stores its Id, or null when the category
                // is cleared. The next get then returns the same object without a lookup.
                _inventoryCategory = value;

                if (value != null)
                {
                    BusinessObject.CategoryId = value.Id;
                }
                else
                {
                    BusinessObject.CategoryId = null;
                }

            }
        }

        public DateTime InventoryDateOccurred
        {
            get
            {
                return this.BusinessObject.TransactionDate;
            }
            set
            {
                this.BusinessObject.TransactionDate = value;
            }
        }

        public string InventoryMemo
        {
            get
            {
                return this.BusinessObject.Memo;
            }
            set
            {
                this.BusinessObject.Memo = value;
            }
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var listresults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));
            // Base results are copied first so they are kept. The post-dated check is added only
            // for InventoryDateOccurred, and only when the user preference converts to true.
            if (wrappedPropertyName == "InventoryDateOccurred" && Convert.ToBoolean(this.Context.UserPreferences.WarnBeforeRecordingPostDatedTransactions))
            {
                // Only the day part is compared and CompareTo must be strictly greater. A late
                // hour today does not warn, but any time tomorrow does.
                DateTime transactionDate = InventoryDateOccurred.Date;
                if (transactionDate.CompareTo(DateUtility.TodayForClient()) > 0)
                {
                    listresults.Add(new UIValidationResult(this, "InventoryDateOccurred",
                            Huxley.API.Core.Validation.Severity.PromptUser,
                            Model.Facades.InventoryItems.Memorization.UIValidationCode.InvenventMovePostDatedAlert));
                }
            }
            return listresults;
        }
    }
}
