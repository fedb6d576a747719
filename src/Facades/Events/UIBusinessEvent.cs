/*
 * Wraps an `IBusinessEventBase` business object so screens can edit an event's id, date, category,
 * memo, tax-inclusive flag and foreign-currency fields. Most properties read and write straight
 * through to `BusinessObject`. The tax-inclusive flag and the creating screen live in its
 * `Properties` dictionary under `EventPropertyKeys` entries. The date, tax-inclusive and currency
 * setters compare first and call an empty virtual `OnAfter…` hook only on a real change, so
 * subclasses can react. Category is cached as a lookup object and kept in step with `CategoryId`,
 * and validation adds a post-dated warning.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.BusinessEventServices;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Interfaces;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.Tax;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;

#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIBusinessEvent : UIEntity<IBusinessEventBase>, IUIBusinessEvent, IUIForeignCurrencyTransaction
    {
        /// <summary>
        /// Cached lookup for the category; null means either not built yet or no category, and the
        /// `Category` getter retries building it on every read while it stays null.
        /// </summary>
        private UICategoryLookup _category;
        /// <summary>
        /// Holds the memo as read back after assigning `DefaultMemo`, not necessarily the raw value
        /// passed in.
        /// </summary>
        private string _defaultMemo;
        /// <summary>
        /// Starts true and is only stored and returned by `IsSetTaxAllowed`; nothing in this class
        /// acts on it.
        /// </summary>
        private bool _isSetTaxAllowed = true;

        public UIBusinessEvent(IBusinessEventBase businessEvent) : base(businessEvent)
        {
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string EventId
        {
            get
            {
                // A missing id is shown as the localized auto-increment label rather than an empty
                // string.
                return string.IsNullOrEmpty(this.BusinessObject.EventId) ? Languages.Enum_Transactions_AutoIncrement : this.BusinessObject.EventId;
            }
            set
            {
                // Reverses the getter's substitution: empty input or the auto-increment label,
                // compared case-insensitively in the current culture, stores null, so the label is
                // never saved as a real id and reads back as the label again.
                if (string.IsNullOrEmpty(value) || string.Equals(Languages.Enum_Transactions_AutoIncrement, value, StringComparison.CurrentCultureIgnoreCase))
                {
                    this.BusinessObject.EventId = null;
                }
                else
                {
                    this.BusinessObject.EventId = value;
                }
            }
        }

        [BusinessEntityPropertyMapping("DateOccurred")]
        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public DateTime DateOccurred
        {
            get
            {
                return this.BusinessObject.DateOccurred;
            }
            set
            {
                // Comparing before assigning means `OnAfterDateOccurred` runs only when the date
                // actually changes.
                if (this.BusinessObject.DateOccurred != value)
                {
                    this.BusinessObject.DateOccurred = value;

                    this.OnAfterDateOccurred();
                }
            }
        }

        /// <summary>
        /// Called after the business object already holds the new date; empty here for subclasses
        /// to override.
        /// </summary>
        protected virtual void OnAfterDateOccurred()
        {
        }

        [BusinessEntityPropertyMapping("CategoryId")]
        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public UICategoryLookup Category
        {
            get
            {
                if (this._category == null)
                {
                    // With no stored id the cache stays null, so later reads try again once
                    // `CategoryId` is set.
                    if (this.BusinessObject.CategoryId.HasValue)
                    {
                        this._category = this.BuildLookup<UICategoryLookup, ICategoryLookup>(this.BusinessObject.CategoryId);
                    }
                }
                return this._category;
            }
            set
            {
                // Skips the id update when the same lookup is assigned again.
                if (this._category != value)
                {
                    this._category = value;
                    
                    // Keeps the stored id in step with the lookup; clearing the lookup clears the
                    // id.
                    if (value != null)
                    {
                        this.BusinessObject.CategoryId = value.Id;
                    }
                    else
                    {
                        this.BusinessObject.CategoryId = null;
                    }
                }
            }
        }

        public int? CategoryId
        {
            get
            {
                // Reading this property writes back to the business object: the resolved lookup's
                // Id replaces the stored id, and if no lookup resolves the stored id becomes null.
                this.BusinessObject.CategoryId = this.Category == null ? (int?)null : this.Category.Id;
                return this.BusinessObject.CategoryId;
            }
            set
            {
                var old = this.BusinessObject.CategoryId;
                if (old != value)
                {
                    // Dropping the cached lookup forces the next `Category` read to rebuild it for
                    // the new id instead of returning the stale one.
                    this._category = null;
                    this.BusinessObject.CategoryId = value;
                }
            }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string Memo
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

        public string DefaultMemo
        {
            get
            {
                return this._defaultMemo;
            }
            set
            {
                // Goes through `Memo` and reads it back, so `_defaultMemo` matches whatever the
                // business object kept.
                this.Memo = value;
                this._defaultMemo = this.Memo;
            }
        }

        /// <summary>
        /// The screen that created this event, stored by id in the event's properties.
        /// Always returns a valid UIViewType: the one mapped from the stored id, or else the default for the document type.
        /// </summary>
        public UIViewType CreatedByScreen
        {
            get
            {
                // Uses the stored entry only if the key exists and its boxed value is exactly an
                // int; any other type falls through to the default screen.
                if (this.BusinessObject.Properties.ContainsKey(EventPropertyKeys.CreatedByScreen) && this.BusinessObject.Properties[EventPropertyKeys.CreatedByScreen].Value.GetType() == typeof(int))
                {
                    var result = IdToUIViewMapping.GetUIViewTypeForId(this.BusinessObject.Properties[EventPropertyKeys.CreatedByScreen].ToInt());
                    // `None` from the mapping means the stored id is not recognised, so the
                    // type-based default is used instead.
                    if (result != UIViewType.None)
                    {
                        return result;
                    }
                }

                return this.GetDefaultCreatedByScreen();
            }
            set
            {
                var id = IdToUIViewMapping.GetIdForUIViewType(value);
                // `int.MinValue` means the view type has no id; then nothing is written and any
                // existing entry is left unchanged.
                if (id != int.MinValue)
                {
                    var propertyObject = new PropertyObject(id);
                    if (!this.BusinessObject.Properties.ContainsKey(EventPropertyKeys.CreatedByScreen))
                    {
                        this.BusinessObject.Properties.Add(EventPropertyKeys.CreatedByScreen, propertyObject);
                    }
                    else
                    {
                        this.BusinessObject.Properties[EventPropertyKeys.CreatedByScreen] = propertyObject;
                    }
                }
            }
        }

        /// <summary>
        /// Picks a screen from the business object's interface, tested in order so the first match
        /// wins; for receipts and payments the lines decide the variant.
        /// </summary>
        private UIViewType GetDefaultCreatedByScreen()
        {
            if (this.BusinessObject is IGeneralAccountingEvent)
            {
                return UIViewType.EnterGeneralAccountingEvents;
            }
            if (this.BusinessObject is ICashReceiptEvent)
            {
                // Any bank-deposit line makes it a bank-deposit receipt; otherwise it is the plain
                // cash receipt screen.
                return (((ICashReceiptEvent)this.BusinessObject).Lines
                      .Count(a => a is ICashReceiptEventBankDepositLine) > 0) ? UIViewType.CashReceiptBankDeposit : UIViewType.EnterCashReceiptEvent;
            }
            if (this.BusinessObject is ICashPaymentEvent)
            {
                // Precedence is an electronic-payment line, then a superannuation line, then a
                // non-zero allocated amount, else the plain payment screen; e.g. a payment with
                // neither line type and `AllocatedAmount` 50 yields `CashPaymentBillAllocate`.
                return (((ICashPaymentEvent)this.BusinessObject).Lines.Count(a => a is ICashPaymentEventElectronicPaymentLine) > 0)
                           ? UIViewType.CashPaymentElectronicPayment
                           : ((((ICashPaymentEvent)this.BusinessObject).Lines.Count(a => a is IPaySuperannuationEventLine) > 0) ? UIViewType.CashPaymentPaySuper : (((((ICashPaymentEvent)this.BusinessObject).AllocatedAmount).Value != 0) ? UIViewType.CashPaymentBillAllocate : UIViewType.EnterCashPaymentEvent));
            }
            if (this.BusinessObject is ISaleEvent)
            {
                return UIViewType.SaleInvoice;
            }
            if (this.BusinessObject is IPurchaseEvent)
            {
                return UIViewType.PurchaseInvoice;
            }

            // Reached for any other event type, so `CreatedByScreen` can yield `None` here.
            return UIViewType.None;
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping("IsTaxInclusive")]
        public bool IsTaxInclusive
        {
            get
            {
                // A missing key reads as false, so new events default to tax exclusive.
                return this.BusinessObject.Properties.ContainsKey(EventPropertyKeys.IsTaxInclusiveOnScreen)
                    && this.BusinessObject.Properties[EventPropertyKeys.IsTaxInclusiveOnScreen].ToBoolOrDefault();
            }
            set
            {
                // Returning early on an unchanged value avoids marking the entity dirty and firing
                // the hook and notification needlessly.
                if (this.IsTaxInclusive == value)
                {
                    return;
                }

                var notTaxInclusive = new PropertyObject(value);

                if (!this.BusinessObject.Properties.ContainsKey(EventPropertyKeys.IsTaxInclusiveOnScreen))
                {
                    this.BusinessObject.Properties.Add(EventPropertyKeys.IsTaxInclusiveOnScreen, notTaxInclusive);
                }
                else
                {
                    this.BusinessObject.Properties[EventPropertyKeys.IsTaxInclusiveOnScreen] = notTaxInclusive;
                }

                // Order is: mark dirty, run the subclass hook, then raise a change notification
                // named "Properties", because the value is stored in that dictionary.
                this.IsDirty = true;
                this.OnAfterIsTaxInclusive();
                this.InvokeUIPropertyChanged("Properties");
            }
        }

        [BusinessEntityPropertyMapping("MigratedForeign")]
        public bool IsMigratedForeign
        {
            get
            {
                // Same lookup as `IsTaxInclusive`: a missing key or a non-true value gives false.
                return this.BusinessObject.Properties.ContainsKey(EventPropertyKeys.MigratedForeignGJ) &&
                       this.BusinessObject.Properties[EventPropertyKeys.MigratedForeignGJ].ToBoolOrDefault();
            }
        }

        public bool IsReversal
        {
            get
            {
                return this.BusinessObject.IsReversal;
            }
        }

        protected virtual void OnAfterIsTaxInclusive()
        {
        }

        public bool IsTaxExclusive
        {
            get
            {
                // Always the negation of `IsTaxInclusive`, so the two can never both be true.
                return !this.IsTaxInclusive;
            }
        }

        public bool IsSetTaxAllowed
        {
            get
            {
                return this._isSetTaxAllowed;
            }
            set
            {
                this._isSetTaxAllowed = value;
            }
        }

        #region IUIForeignCurrencyTransaction members

        /// <summary>
        /// If this is null, it means that this is a Local Only Transaction..
        /// </summary>
        [EnterPurchasesCloneTag(CloneTypes.All, 0)]
        [EnterSalesCloneTag(CloneTypes.All, 0)]
        public virtual int? ForeignCurrencyId
        {
            get { return this.BusinessObject.ForeignCurrencyId; }
            set
            {
                // An unchanged id returns before the hook, so `OnAfterCurrencyIdChanged` sees only
                // real transitions.
                if (this.BusinessObject.ForeignCurrencyId == value)
                {
                    return;
                }
                // Captured before overwriting; e.g. going from null to 3 calls the hook with
                // (true, false), and from 3 to null with (false, true).
                var wasLocalCurrency = this.BusinessObject.ForeignCurrencyId == null;

                this.BusinessObject.ForeignCurrencyId = value;

                this.OnAfterCurrencyIdChanged(wasLocalCurrency, !value.HasValue);
            }
        }

        protected virtual void OnAfterCurrencyIdChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
        }

        /// <summary>
        /// If this is null, it means that this is a Local Only Transaction..
        /// </summary>
        [EnterPurchasesCloneTag(CloneTypes.All, CloneTargets.Target1)]
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.Target1)]
        public string ForeignCurrencyCode
        {
            get { return this.BusinessObject.ForeignCurrencyCode; }
            set
            {
                if (this.BusinessObject.ForeignCurrencyCode == value)
                {
                    return;
                }
                // Here an empty code counts as local for the old value, but the new value counts
                // as local only when null; e.g. changing "" to "USD" passes (true, false), while
                // "USD" to "" passes (false, false).
                var wasLocalCurrency = string.IsNullOrEmpty(this.BusinessObject.ForeignCurrencyCode);

                this.BusinessObject.ForeignCurrencyCode = value;
                this.OnAfterCurrencyCodeChanged(wasLocalCurrency, value == null);
            }
        }

        protected virtual void OnAfterCurrencyCodeChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
        }

        [EnterPurchasesCloneTag(CloneTypes.All, CloneTargets.Target2)]
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.Target2)]
        public decimal? CurrencyExchangeRate
        {
            get { return this.BusinessObject.CurrencyExchangeRate; }
            set
            {
                if (this.BusinessObject.CurrencyExchangeRate == value)
                {
                    return;
                }
                // The previous rate is kept so the hook receives both old and new values, either
                // of which may be null.
                var oldExchangeRate = this.BusinessObject.CurrencyExchangeRate;

                this.BusinessObject.CurrencyExchangeRate = value;
                this.OnAfterCurrencyExchangeRate(oldExchangeRate, value);
            }
        }

        protected virtual void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
        }

        #endregion

        /// <summary>
        /// Copies the base class's results into a new list, then may append a post-dated warning
        /// for the date property.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // Concat is inefficient
            var validationResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            // Warns only while validating `DateOccurred`, with the user preference on, and when
            // the date part is after the client's today; e.g. with today the 10th, a date on the
            // 11th warns, but a later time on the 10th does not.
            if (wrappedPropertyName == "DateOccurred" && this.Context.UserPreferences.WarnBeforeRecordingPostDatedTransactions &&
                this.DateOccurred.Date.CompareTo(DateUtility.TodayForClient()) > 0)
            {
                validationResults.Add(new UIValidationResult(this, "DateOccurred", VALNEVIK.Huxley.API.Core.Validation.Severity.Warning, UIValidationCode.TransactionDateAfterCompanyToday));
            }

            return validationResults;
        }

        protected string LocalCurrencyCode
        {
            get
            {
                // Read from company settings on every access rather than cached, so it follows
                // changes to the local currency format.
                return this.Context.CompanySettings.LocalCurrencyFormat.CurrencyCode;
            }
        }
    }
}
