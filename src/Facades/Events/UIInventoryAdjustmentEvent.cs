/*
 * Wraps an inventory adjustment event for UI editing. Header fields pass through to the business
 * object, and the setters for journal number, date, memo and category set a dirty flag for the UI.
 * The line list and the category wrapper are built lazily. The line list receives this event as
 * its parent, and every line added later gets it through the ListChanged handler. Validation adds
 * a date-range error for existing events, plus an optional post-date warning, to the base results;
 * the range check compares against the value passed to SetOriginalDateOccurred.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.Framework.BusinessRules.Rules;
using VALNEVIK.Huxley.UI.Model.Facades.Buyers;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIInventoryAdjustmentEvent : UIEntity<IInventoryAdjustmentEvent>
    {
        /// <summary>
        /// Set to true by the setters and cleared only through the IsDirty setter.
        /// </summary>
        private bool _isDirty;
        private UICategory _uiCategory;
        private UIInventoryAdjustmentEventLineList _lines;
        /// <summary>
        /// Holds DateTime.MinValue until SetOriginalDateOccurred is called, so that call must come
        /// before validation for the year comparison to be meaningful.
        /// </summary>
        private DateTime _originalDateOccurred;

        public UIInventoryAdjustmentEvent()
            : base()
        {
        }

        public UIInventoryAdjustmentEvent(IInventoryAdjustmentEvent invAdj)
            : base(invAdj)
        {
        }

        public override void Cleanup()
        {
            // The line list is cleaned up only if it was ever built.
            if (_lines != null)
            {
                _lines.Cleanup();
            }
            base.Cleanup();
        }

        [BusinessEntityPropertyMapping("DateOccurredIs13Period")]
        public bool Is13Period
        {
            get
            {
                return this.BusinessObject.DateOccurredIs13Period;
            }
            set
            {
                // Writes only on a real change. Unlike the other setters, it leaves the dirty flag
                // untouched.
                if (this.BusinessObject.DateOccurredIs13Period != value)
                {
                    this.BusinessObject.DateOccurredIs13Period = value;
                }
            }
        }

        public UIInventoryAdjustmentEventLineList Lines
        {
            get
            {
                if (this._lines == null)
                {
                    // Built once and cached. The parent is injected and the handler attached a
                    // single time, so existing lines are covered here and later ones through
                    // LinesListChanged.
                    this._lines = this.BuildUIObject<IInventoryAdjustmentEventLine, UIInventoryAdjustmentEventLineList>(this.BusinessObject.Lines);
                    this._lines.InjectParentUIEvent(this);
                    this._lines.ListChanged += new ListChangedEventHandler(this.LinesListChanged);
                }
                return this._lines;
            }
        }

        private void LinesListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // NewIndex locates the added item so that it, too, gets this event as its parent.
                this._lines[e.NewIndex].InjectParentUIEvent(this);
            }
        }

        public bool IsReverse
        {
            get
            {
                // Read through the IBusinessEventBase interface, where IsReversal is declared.
                return ((IBusinessEventBase)BusinessObject).IsReversal;
            }
        }

        // WARNING  - This value is not to be used by anything other than the UI!!!!
        public bool IsDirty 
        {
            get
            {
                return this._isDirty;
            }
            set
            {
                this._isDirty = value;
            }
        }

        [BusinessEntityPropertyMapping("InventoryEventId")]
        public string InventoryJournalNo
        {
            get
            {
                if (this.BusinessObject.EventId == null)
                {
                    // An event without an id shows the localized auto-increment text instead of
                    // null.
                    return VALNEVIK.Huxley.UI.Resources.Languages.Enum_Transactions_AutoIncrement;
                }
                else
                {
                    return this.BusinessObject.EventId;
                }
            }
            set
            {
                this._isDirty = true;
                this.BusinessObject.EventId = value;
            }
        }

        [BusinessEntityPropertyMapping("DateOccurred")]
        public DateTime DateOccurred
        {
            get
            {
                // An unset date is replaced by LastDateOccurred and written back, so reading this
                // property can change the business object. If LastDateOccurred is also unset, the
                // date stays at MinValue.
                if (this.BusinessObject.DateOccurred == DateTime.MinValue)
                {
                    this.BusinessObject.DateOccurred = this.LastDateOccurred;
                }
                return this.BusinessObject.DateOccurred;
            }
            set
            {
                this._isDirty = true;
                this.BusinessObject.DateOccurred = value;
            }
        }

        public DateTime LastDateOccurred
        {
            get;
            set;
        }

        [BusinessEntityPropertyMapping("Memo")]
        public string Memo
        {
            get
            {
                return this.BusinessObject.Memo;
            }
            set
            {
                this._isDirty = true;
                this.BusinessObject.Memo = value;
            }
        }

        public int? CategoryId
        {
            get
            {
                return this.BusinessObject.CategoryId;
            }
            // Writes the id directly and marks the event dirty; the cached Category wrapper is not
            // touched here.
            set
            {
                this._isDirty = true;
                this.BusinessObject.CategoryId = value;
            }
        }

        /// <summary>
        /// Supplies a prebuilt wrapper so the Category getter skips its service lookup.
        /// </summary>
        public void InjectUICategory(UICategory category)
        {
            this._uiCategory = category;
        }

        [BusinessEntityPropertyMapping("CategoryId")]
        public UICategory Category
        {
            get
            {
                if (this._uiCategory == null)
                {
                    // Only a positive id is looked up. A null or 0 id leaves Category null.
                    if (this.BusinessObject.CategoryId.GetValueOrDefault(0) > 0)
                    {
                        this._uiCategory = this.BuildUIObject<IIntCategoryService, ICategory, UICategory>(this.BusinessObject.CategoryId);
                    }
                }

                return this._uiCategory;
            }
            set
            {
                // Uses reference comparison, so assigning the same wrapper again changes nothing
                // and does not mark the event dirty.
                if (_uiCategory != value)
                {
                    _uiCategory = value;
                    _isDirty = true;
                    if (value != null)
                        BusinessObject.CategoryId = value.Id;
                    else
                        BusinessObject.CategoryId = default(int?);
                }
            }
        }

        public VALNEVIK.Huxley.Presentation.API.IPresentationInventoryService InventoryService
        {
            get
            {
                // A new service is requested from the context on every access.
                return Context.CreateService<VALNEVIK.Huxley.Presentation.API.IPresentationInventoryService>();
            }
        }
        public bool IsSetup { get; set; }

        /// <summary>
        /// Set the original date occurred value 
        /// This is the date value at which the instance was created 
        /// </summary>
        public void SetOriginalDateOccurred(DateTime theDate)
        {
            this._originalDateOccurred = theDate;
        }
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // The base results are copied, so the additions below do not change the list that was
            // passed in.
            var modifiedResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            // Error is shown if invalid user input has resulted  
            // in a year difference of more than 100 between current and original DateOccurred
            if (!this.BusinessObject.IsNew && this.DateOccurred.Year > this._originalDateOccurred.Year)
            {
                if ((this.DateOccurred.Year - this._originalDateOccurred.Year) > 100)
                {
                    modifiedResults.Add(new UIValidationResult(this, "DateOccurred", Severity.Error,
                                                                         UIValidationCode.BusinessRuleUserDateValidationMessage, null, UIViewType.Summary));
                }
            }
            
            // Check for PostDate warning
            if (wrappedPropertyName == "DateOccurred" &&
                Context.UserPreferences.WarnBeforeRecordingPostDatedTransactions &&
                this.DateOccurred.Date.CompareTo(DateUtility.TodayForClient()) > 0)
            {
                {
                    modifiedResults.Add(new UIValidationResult(this, "DateOccurred", Severity.Warning,
                                                                         UIValidationCode.BusinessRuleDateTodayOrEarlierValidationMessage, null, UIViewType.Summary));
                }
            }
            return modifiedResults;
        }
    }
}
