/*
 * Holds the criteria a user picks before printing or sending purchases: number range, date range,
 * status, type, copy count, card and cheque form. It keeps change notification and validation for
 * the screen, and it can convert itself to a purchase-summary filter DTO for the service layer.
 * Each setter raises a property-changed event only when the value really changes. Clone and
 * UpdateFilter copy every filter property from another instance. ExtendUIRules limits the copy
 * count, and ExtendUIValidationResults checks the date range, the number range and whether a card
 * is required.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Reporting;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    /// <summary>
    /// Both wraps and implements IPurchaseSummaryFilter, so the filter values live in this object's
    /// own fields rather than being forwarded to a wrapped business object; that is what lets
    /// InterfaceCopy read them straight off this instance.
    /// </summary>
    [Serializable]
    public class UIPrintPurchasesFilter : UIObject<IPurchaseSummaryFilter>, IPurchaseSummaryFilter
    {
        #region " Constructors "
        /// <summary>
        /// Defaults for a new filter: one copy of each, only purchases not yet printed or sent, and
        /// only Open purchases. They are set through the properties, so each one raises its change
        /// notification as it is applied.
        /// </summary>
        public UIPrintPurchasesFilter()
        {
            this.PrintNCopiesOfEach = 1;
            this.UnprintedOrUnsentOnly = true;
            this.PurchaseStatus = PurchaseStatus.Open;
        }

        #endregion

        #region " Private Memebers "

        private PurchaseType _purchaseType;
        private PurchaseStatus _purchaseStatus;
        private bool _unprintedOrUnsentOnly;
        /// <summary>
        /// The purchase number range is kept as text, so the ends need not be numeric;
        /// IsValidChequeRange decides how the two ends are compared.
        /// </summary>
        private string _purchaseNumbersFrom;
        private string _purchaseNumbersTo;
        private short _printNCopiesOfEach;
        private DateTime? _purchasesDatedFrom;
        private DateTime? _purchasesDatedTo;
        private UIFormTemplateDefinition _selectedFormforCheque;
        private UICard _card;

        #endregion 

        /// <summary>
        /// Typed as short; the rules in ExtendUIRules keep it between 1 and 99.
        /// </summary>
        public short PrintNCopiesOfEach
        {
            get
            {
                return _printNCopiesOfEach;
            }
            set
            {
                // Guard shared by every setter here: assigning the current value again changes
                // nothing and raises no notification.
                if (_printNCopiesOfEach != value)
                {
                    _printNCopiesOfEach = value;
                    InvokeUIPropertyChanged("PrintNCopiesOfEach");
                }
            }
        }

        #region IPurchaseSummaryFilter Members


        public PurchaseType PurchaseType
        {
            get
            {
                return _purchaseType;
            }
            set
            {
                if (_purchaseType != value)
                {
                    _purchaseType = value;
                    InvokeUIPropertyChanged("SaleType");
                }
            }
        }

        public PurchaseStatus PurchaseStatus
        {
            get { return _purchaseStatus; }
            set
            {
                if (_purchaseStatus != value)
                {
                    _purchaseStatus = value;
                    InvokeUIPropertyChanged("PurchaseStatus");
                }
            }
        }

        public bool UnprintedOrUnsentOnly
        {
            get
            {
                return _unprintedOrUnsentOnly;
            }
            set
            {
                if (_unprintedOrUnsentOnly != value)
                {
                    _unprintedOrUnsentOnly = value;
                    InvokeUIPropertyChanged("UnprintedOrUnsentOnly");
                }
            }
        }

        public DateTime? PurchasesDatedFrom
        {
            get
            {
                return _purchasesDatedFrom;
            }
            set
            {
                // Lifted nullable comparison: two nulls count as equal, so clearing an already
                // empty date raises nothing, while null against any date counts as a change.
                DateTime? current = _purchasesDatedFrom;
                DateTime? newValue = value;
                if (current != newValue)
                {
                    _purchasesDatedFrom = value;
                    InvokeUIPropertyChanged("PurchasesDatedFrom");
                }
            }
        }

        public DateTime? PurchasesDatedTo
        {
            get
            {
                return _purchasesDatedTo;
            }
            set
            {
                DateTime? current = _purchasesDatedTo;
                DateTime? newValue = value;
                if (current != newValue)
                {
                    _purchasesDatedTo = value;
                    InvokeUIPropertyChanged("PurchasesDatedTo");
                }
            }
        }

        public string PurchaseOrderNumbersFrom
        {
            get
            {
                return _purchaseNumbersFrom;
            }
            set
            {
                if (_purchaseNumbersFrom != value)
                {
                    _purchaseNumbersFrom = value;
                    InvokeUIPropertyChanged("PurchaseOrderNumbersFrom");
                }
            }
        }

        public string PurchaseOrderNumbersTo
        {
            get
            {
                return _purchaseNumbersTo;
            }
            set
            {
                if (_purchaseNumbersTo != value)
                {
                    _purchaseNumbersTo = value;
                    InvokeUIPropertyChanged("PurchaseOrderNumbersTo");
                }
            }
        }

        public UIFormTemplateDefinition SelectedFormforCheque
        {
            get
            {
                return _selectedFormforCheque;
            }
            set
            {
                if (_selectedFormforCheque != value)
                {
                    _selectedFormforCheque = value;
                    InvokeUIPropertyChanged("SelectedFormforCheque");
                }
            }
        }

       

        #endregion

        #region " Public Methods "
        /// <summary>
        /// clones the UIPrintPurchasesFilter
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public UIPrintPurchasesFilter Clone(UIPrintPurchasesFilter filter)
        {
            // A null source yields null rather than an empty filter.
            if(filter == null)
            {
                return null;
            }

            // Clone copies the argument, not this instance; only the context comes from this.
            // Because each value goes through a setter, the new object raises its own change
            // notifications as it is filled.
            UIPrintPurchasesFilter result = new UIPrintPurchasesFilter();
            result.SetContext(this.Context);
            result.Card = filter.Card;
            result.PurchaseOrderNumbersFrom = filter.PurchaseOrderNumbersFrom;
            result.PurchaseOrderNumbersTo = filter.PurchaseOrderNumbersTo;
            result.PrintNCopiesOfEach = filter.PrintNCopiesOfEach;
            result.PurchasesDatedFrom = filter.PurchasesDatedFrom;
            result.PurchasesDatedTo = filter.PurchasesDatedTo;
            result.PurchaseStatus = filter.PurchaseStatus;
            result.PurchaseType = filter.PurchaseType;
            result.SelectedFormforCheque = filter.SelectedFormforCheque;
            result.UnprintedOrUnsentOnly = filter.UnprintedOrUnsentOnly;
            return result;
        }
        /// <summary>
        /// updates the filter based on a different filter
        /// </summary>
        /// <param name="filter"></param>
        public virtual void UpdateFilter(UIPrintPurchasesFilter filter)
        {
            if (filter == null)
            {
                return;
            }

            // Notifications stay off while the ten properties are copied, so listeners are not run
            // once for each field.
            this.SuppressUIPropertyChanged = true;

            this.Card = filter.Card;
            this.PurchaseOrderNumbersFrom = filter.PurchaseOrderNumbersFrom;
            this.PurchaseOrderNumbersTo = filter.PurchaseOrderNumbersTo;
            this.PrintNCopiesOfEach = filter.PrintNCopiesOfEach;
            this.PurchasesDatedFrom = filter.PurchasesDatedFrom;
            this.PurchasesDatedTo = filter.PurchasesDatedTo;
            this.PurchaseStatus = filter.PurchaseStatus;
            this.PurchaseType = filter.PurchaseType;
            this.SelectedFormforCheque = filter.SelectedFormforCheque;
            this.UnprintedOrUnsentOnly = filter.UnprintedOrUnsentOnly;

            // Notifications come back on, and one change notification is raised once the whole
            // copy is in place.
            this.SuppressUIPropertyChanged = false;
            this.InvokeUIPropertyChanged("SalesDatedTo");
        }
        /// <summary>
        /// converts the current UIPrintPurchasesFilter into an IPurchaseSummaryFilter
        /// </summary>
        /// <returns></returns>
        public IPurchaseSummaryFilter ConvertToDtO()
        {
            // Builds the DTO directly, then passes this filter and the DTO to InterfaceCopy.Copy
            // and returns that call's result.
            PurchaseSummaryFilterDTO dto = new PurchaseSummaryFilterDTO();
            return InterfaceCopy.Copy<IPurchaseSummaryFilter>(this, dto);
        }
        /// <summary>
        /// gets the new instance of the purchasesummary filter dto
        /// </summary>
        /// <returns></returns>
        public IPurchaseSummaryFilter ConvertToNewDto()
        {   
            // Unlike ConvertToDtO, the empty DTO comes from the presentation print/email service
            // obtained through the context, so a context must be set before this is called.
            IPurchaseSummaryFilter dto = this.Context.CreateService<IPresentationPrintEmailService>(false).GetNewPurchaseSummaryFilterDTO();
            dto = InterfaceCopy.Copy<IPurchaseSummaryFilter>(this, dto);
            return dto;
        }
        #endregion

        #region ICardSaleSummaryFilter Members

        /// <summary>
        /// Derived from Card: null when no card is chosen, otherwise that card's Id. Assigning it
        /// has no effect, so the card is changed through Card.
        /// </summary>
        public int? CardId
        {
            get
            {
                if(this.Card == null)
                {
                    return null;
                }
                else
                {
                    return this.Card.Id;
                }
            }
            set
            {
               
            }
        }

        #endregion

        /// <summary>
        /// card that this filter exists for, if null, shows transactions for all cards
        /// </summary>
        public UICard Card
        {
            get
            {
               return _card;
            }
            set
            {
                // Uses the UICard == operator, so setting the same card again raises no
                // notification.
                if(value == _card)
                {
                    return;
                }
                _card = value;
                InvokeUIPropertyChanged("Card");
            }
        }

        #region" Business rules "

        /// <summary>
        /// A plain flag with no notification; it matters only in ExtendUIValidationResults, where
        /// true makes a missing Card an error.
        /// </summary>
        public bool IsSelectedCard
        {
            set;
            get;
        }

        protected override IEnumerable<VALNEVIK.Huxley.UI.API.Base.IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<VALNEVIK.Huxley.UI.API.Base.IUIBusinessRuleDescriptor> uiRules)
        {
            // The base rules come first. If the base returns null, the list starts empty instead
            // of failing.
            uiRules = base.ExtendUIRules(uiRules);

            List<VALNEVIK.Huxley.UI.API.Base.IUIBusinessRuleDescriptor> results = new List<IUIBusinessRuleDescriptor>();
            if (uiRules != null)
            {
                results = new List<VALNEVIK.Huxley.UI.API.Base.IUIBusinessRuleDescriptor>(uiRules);
            }

            // Together the four PrintNCopiesOfEach rules allow only 1 to 99 copies. For example, 0
            // is rejected as zero and as below the minimum of 1, and 100 is rejected as above 99.
            IUIBusinessRuleDescriptor temp = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEach", "CommonRules.ShortNotZero", "CommonBusinessRules.ShortNotZero", new List<RuleParameter>());
            results.Add(temp);

            // The limit is passed as the string "99" in an unnamed parameter, and the rule
            // receives it in that form.
            temp = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEach", "CommonBusinessRules.ShortMaxValue", "CommonBusinessRules.ShortMaxValue",
            new List<RuleParameter>()
            {
                new RuleParameter()
                {
                    Name = "",
                    Value = "99"
                }
            });

            results.Add(temp);

            temp = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEach", "CommonBusinessRules.ShortMinValue", "CommonBusinessRules.ShortMinValue",
            new List<RuleParameter>()
            {
                new RuleParameter()
                {
                    Name = "",
                    Value = "1"
                }
            });

            results.Add(temp);

            results.Add(new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEach", "CommonBusinessRules.ShortNotNegative", "CommonBusinessRules.ShortNotNegative",
            new List<RuleParameter>()
            {
                new RuleParameter()
                {
                }
            }
                ));

            #region print n copies of each label rules
            temp = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachLabel", "CommonBusinessRules.ShortMaxValue", "CommonBusinessRules.ShortMaxValue",
            new List<RuleParameter>()
            {
                new RuleParameter()
                {
                    Name = "",
                    Value = "99"
                }
            });
            results.Add(temp);

            temp = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachLabel", "CommonBusinessRules.ShortMinValue", "CommonBusinessRules.ShortMinValue",
            new List<RuleParameter>()
            {
                new RuleParameter()
                {
                    Name = "",
                    Value = "1"
                }
            });
            results.Add(temp);

            results.Add(new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachLabel", "CommonBusinessRules.ShortNotNegative", "CommonBusinessRules.ShortNotNegative",
            new List<RuleParameter>()
            {
                new RuleParameter()
                {
                }
            }
                ));
            #endregion

            #region print n copies of each packing slip rules
            temp = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachPackingSlip", "CommonBusinessRules.ShortMaxValue", "CommonBusinessRules.ShortMaxValue",
            new List<RuleParameter>()
            {
                new RuleParameter()
                {
                    Name = "",
                    Value = "99"
                }
            });
            results.Add(temp);

            temp = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachPackingSlip", "CommonBusinessRules.ShortMinValue", "CommonBusinessRules.ShortMinValue",
            new List<RuleParameter>()
            {
                new RuleParameter()
                {
                    Name = "",
                    Value = "1"
                }
            });
            results.Add(temp);

            results.Add(new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachPackingSlip", "CommonBusinessRules.ShortNotNegative", "CommonBusinessRules.ShortNotNegative",
            new List<RuleParameter>()
            {
                new RuleParameter()
                {
                }
            }
                ));
            #endregion
            return results;
        }
        /// <summary>
        /// Each check adds either an Error result or, when it passes, Valid results for the same
        /// properties, so a passing field gets an explicit Valid entry of its own.
        /// </summary>
        protected override IEnumerable<VALNEVIK.Huxley.UI.API.Base.IUIValidationResult> ExtendUIValidationResults(List<VALNEVIK.Huxley.UI.API.Base.IUIValidationResult> results, string wrappedPropertyName)
        {
            List<VALNEVIK.Huxley.UI.API.Base.IUIValidationResult> uiResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            // Lifted comparison on nullable dates: if either date is null the test is false, so an
            // open-ended range such as From = 1 March with no To falls into the else branch and
            // both ends are marked Valid.
            if (this.PurchasesDatedFrom > this.PurchasesDatedTo)
            {
                uiResults.Add(new UIValidationResult(this, "PurchasesDatedTo", VALNEVIK.Huxley.API.Core.Validation.Severity.Error, UIValidationCode.VALNEVIKIsLaterThanSalesDatedTo));
            }
            else
            {
                uiResults.Add(new UIValidationResult(this, "PurchasesDatedFrom", VALNEVIK.Huxley.API.Core.Validation.Severity.Error, UIValidationCode.Valid));
                uiResults.Add(new UIValidationResult(this, "PurchasesDatedTo", VALNEVIK.Huxley.API.Core.Validation.Severity.Error, UIValidationCode.Valid));
            }


            // The range error is attached to PurchaseOrderNumbersTo only, while a passing check
            // marks both ends Valid.
            if (!this.IsValidChequeRange())
            {
                uiResults.Add(new UIValidationResult(this, "PurchaseOrderNumbersTo", VALNEVIK.Huxley.API.Core.Validation.Severity.Error, UIValidationCode.InvalidChequeNumbers));
            }
            else
            {
                uiResults.Add(new UIValidationResult(this, "PurchaseOrderNumbersFrom", VALNEVIK.Huxley.API.Core.Validation.Severity.Error, UIValidationCode.Valid));
                uiResults.Add(new UIValidationResult(this, "PurchaseOrderNumbersTo", VALNEVIK.Huxley.API.Core.Validation.Severity.Error, UIValidationCode.Valid));
            }
            // A missing card is an error only when IsSelectedCard is true; with the flag false, a
            // null Card means no card filter and is Valid.
            if (this.Card == null && this.IsSelectedCard)
            {
                uiResults.Add(new UIValidationResult(this, "Card", VALNEVIK.Huxley.API.Core.Validation.Severity.Error, UIValidationCode.CardIsBlank));
            }
            else
            {
                uiResults.Add(new UIValidationResult(this, "Card", VALNEVIK.Huxley.API.Core.Validation.Severity.Error, UIValidationCode.Valid));
            }
           

            return uiResults;
        }

        /// <summary>
        /// Returns false only when both ends are filled and From sorts after To; every other case
        /// counts as a valid range.
        /// </summary>
        private bool IsValidChequeRange()
        {
            string chequeNumberFrom = this.PurchaseOrderNumbersFrom;
            string chequeNumberTo = this.PurchaseOrderNumbersTo;
            decimal numberTo = 0;
            decimal numberFrom = 0;

            // No range given at all, so there is nothing to check.
            if (string.IsNullOrEmpty(chequeNumberTo) && string.IsNullOrEmpty(chequeNumberFrom))
            {
                return true;
            }

            // Only one end is given, so the range is open on the other side and nothing is
            // compared.
            if ((string.IsNullOrEmpty(chequeNumberTo) && !string.IsNullOrEmpty(chequeNumberFrom)) ||
                (!string.IsNullOrEmpty(chequeNumberTo) && string.IsNullOrEmpty(chequeNumberFrom)))
            {
                return true;
            }

            // Numeric comparison is used only if both ends parse as decimals; because of &&, From
            // is not parsed when To fails. Example: From "100", To "50" gives 50 < 100, so false.
            if (decimal.TryParse(chequeNumberTo, out numberTo) && decimal.TryParse(chequeNumberFrom, out numberFrom))
            {   
                // This rejects only when To is below From; equal ends are valid.
                if (numberTo < numberFrom)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // If either end is not a number, the strings are compared with the culture-aware
                // string.Compare instead. Example: From "A9", To "A10" compares '9' with '1', so
                // From sorts after To and the range is rejected.
                if (string.Compare(chequeNumberFrom, chequeNumberTo) > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        #endregion

        #region Convert to DTO methods

        public bool IsBlankType
        {
            get;
            set;
        }
        #endregion
    }
}
