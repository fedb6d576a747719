/*
 * UI facade over a build-item inventory event: it exposes the event header fields, a lazily built
 * list of line facades, the signed and absolute balance of those lines, and extra date validation.
 * Setters on the header mark the facade dirty, and lines reach back into this object through the
 * parent injected by the line list, using IsDirty, IsNew, isReverse and isFromAutoBuild to decide
 * how to fill item costs. SetOriginalDateOccurred has to be called for an existing event before
 * validation, since the hundred-year check compares against that stored date.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.Entities;


namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Events
{
    public class UIBuildItem : UIEntity<IBuildItemEvent>
    {
        public UIBuildItem()
        {

        }
        
        public UIBuildItem(IBuildItemEvent buildItemEvent) : base(buildItemEvent)
        {

        }
        /// <summary>
        /// Set by the header setters here and by line setters through their parent reference; lines
        /// only fill item cost data while it is true.
        /// </summary>
        private bool _isDirty;
        
        private UICategory _uiCategory;
        private UIBuildItemLineList _lines;
        private DateTime _originalDateOccurred;

        private void _lines_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                var addedLine = _lines[e.NewIndex];
            }
        }
        public bool isFromAutoBuild { get; set; }
        public bool isReverse { get { return BusinessObject.IsReversal; } }
        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                _isDirty = value;
            }
        }
        [BusinessEntityPropertyMapping("InventoryEventId")]
        public string InventoryJournalNo
        {
            get
            {
                // A null EventId means no number has been assigned yet, so the localized
                // auto-increment text is shown instead.
                if (BusinessObject.EventId == null)
                {
                    return Resources.Languages.Enum_Transactions_AutoIncrement;
                }
                return BusinessObject.EventId;
            }
            set
            {
                _isDirty = true;
                BusinessObject.EventId = value;
            }
        }

        [BusinessEntityPropertyMapping("DateOccurred")]
        public DateTime DateOccurred
        {
            get
            {
                // An unset date is replaced with the client's current time and written back to the
                // event, so the first read changes the business object.
                if (BusinessObject.DateOccurred == DateTime.MinValue)
                {
                    BusinessObject.DateOccurred = DateUtility.NowForClient();
                }
                return BusinessObject.DateOccurred;
            }
            set
            {
                _isDirty = true;
                BusinessObject.DateOccurred = value;
            }
        }

        [BusinessEntityPropertyMapping("DateOccurredIs13Period")]
        [SecondaryValidationPropertyMapping("DateOccurred")]
        public bool Is13Period
        {
            get
            {
                return BusinessObject.DateOccurredIs13Period;
            }
        }

        [BusinessEntityPropertyMapping("Memo")]
        public string Memo
        {
            get { return BusinessObject.Memo; }
            set
            {
                _isDirty = true;
                BusinessObject.Memo = value;
            }
        }

        public int? CategoryId
        {
            get
            {
                return BusinessObject.CategoryId;
            }
            set
            {
                _isDirty = true;
                BusinessObject.CategoryId = value;
            }
        }

        [BusinessEntityPropertyMapping("CategoryId")]
        public UICategory Category
        {
            get
            {
                // For a null CategoryId the lifted comparison with 0 is true and the getter
                // returns null; for 0 it returns whatever was cached; any other id rebuilds the
                // UICategory through the category service on each read.
                if (BusinessObject.CategoryId != 0)
                {
                    if (BusinessObject.CategoryId.HasValue)
                        _uiCategory = BuildUIObject<IIntCategoryService, ICategory, UICategory>(BusinessObject.CategoryId);
                    else
                        return null;
                }
                return _uiCategory;
            }
            set
            {
                _uiCategory = value;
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

        [BusinessEntityPropertyMapping("Lines")]
        public UIBuildItemLineList UIBuildItemLineList
        {
            get
            {
                // Built once from the event's lines; the parent is injected into every line so
                // their setters can reach IsDirty, and the list stays null while the event has no
                // lines.
                if (_lines == null && BusinessObject.Lines != null)
                {
                    _lines = BuildUIObject<IBuildItemEventLine, UIBuildItemLineList>(BusinessObject.Lines);
                    _lines.InjectParentUIEvent(this);
                    _lines.ListChanged += new ListChangedEventHandler(_lines_ListChanged);
                }
                return _lines;
            }
            
        }
        
        public Presentation.API.IPresentationInventoryService InventoryService
        {
            get { return Context.CreateService<Presentation.API.IPresentationInventoryService>(); }
        }
        
        public decimal TrueOutOfBalance 
            { 
                get 
                { 
                    // Signed sum of line amounts; for lines of +150 and -100 it is 50.
                    return UIBuildItemLineList.Sum(a => a.Amount); 
                } 
            }

        public decimal OutOfBalance
        {
            get
            {
                var thisIn = TrueOutOfBalance;
                // Magnitude only, so totals of 50 and -50 both report 50.
                return Math.Abs(thisIn);
            }
        }

        private void calcTotalAmount(UIBuildItemLine uiline)
        {
        }
        
        public void SetOriginalDateOccurred(DateTime theDate)
        {
            _originalDateOccurred = theDate;
        }
        
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results,
            string wrappedPropertyName)
        {
            var generatedResults = new List<IUIValidationResult>(
                base.ExtendUIValidationResults(results, wrappedPropertyName));
            // The hundred-year limit applies only to saved events and only when the year moves
            // forward from the stored original; with an original in 2020 a date in 2121 gives a
            // difference of 101 and an error, while 2120 passes.
            if (!BusinessObject.IsNew)
            {
                if (this.DateOccurred.Year > _originalDateOccurred.Year)
                {
                    if (this.DateOccurred.Year - _originalDateOccurred.Year > 100)
                    {
                        generatedResults.Add(new UIValidationResult(this, "DateOccurred", Severity.Error,
                            UIValidationCode.CantEnterDatesOverOneHundredYears, null, UIViewType.Default));
                    }

                }
            }
            
            // The post-dated warning is raised only while validating DateOccurred itself and only
            // when the user preference asks for it; it compares calendar dates, so a later time
            // today does not count.
            if (wrappedPropertyName == "DateOccurred" && this.Context.UserPreferences.WarnBeforeRecordingPostDatedTransactions)
            {
                if (this.DateOccurred.Date.CompareTo(DateUtility.TodayForClient()) > 0)
                {
                    generatedResults.Add(new UIValidationResult(this, "DateOccurred", Severity.Warning,
                        UIValidationCode.PostDatedTransaction, null, UIViewType.Default));
                }
            }
            return generatedResults;
        }
                
    }
}
