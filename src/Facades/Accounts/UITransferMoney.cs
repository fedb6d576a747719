/*
 * Adapts a money-transfer event for editing in the UI. Account and category lookups are built
 * lazily from the ids on the business object and then cached. Their setters write the id back, so
 * the cached wrapper and the stored id change together. Several properties translate between UI
 * and stored values: a null date is written as DateTime.MinValue, the localised auto-increment
 * text stands for a null reference, and an empty statement text falls back to a prefix plus the
 * reference. Validation switches to template rules when IsInEditTemplateMode is set, and a
 * TransferDate warning is added after the base UI results.
 */
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UITransferMoney : UIEntity<ITransferMoneyEvent>
    {
        public UITransferMoney(ITransferMoneyEvent transferMoney)
            : base(transferMoney)
        {
        }

        /// <summary>
        /// Resolved from the context on each access rather than stored in a field.
        /// </summary>
        private ITransferMoneyTemplateService TransferMoneyTemplateService
        {
            get { return Context.CreateService<ITransferMoneyTemplateService>(); }
        }

        public bool IsInEditTemplateMode { get; set; }
        /// <summary>
        /// Cache for AccountFrom. It stays null until it is assigned, or until it is first read
        /// while FromAccountId is set.
        /// </summary>
        private UIAccountLookup _accountFrom;
        private UIAccountLookup _accountTo;
        private UICategoryLookup _category;

        /// <summary>
        /// Mapped to FromAccountId, with ToAccountId named as its secondary validation property;
        /// AccountTo mirrors this the other way round.
        /// </summary>
        [BusinessEntityPropertyMapping("FromAccountId")]
        [SecondaryValidationPropertyMapping("ToAccountId")]
        public UIAccountLookup AccountFrom
        {
            get
            {
                // The lookup is resolved only once. After that the cached wrapper is returned,
                // even if FromAccountId later changes by some route other than this setter.
                if (_accountFrom == null && BusinessObject.FromAccountId != null)
                {
                    IAccountLookup accountFrom;
                    // Tries the context first and calls the presentation lookup service only when
                    // the context does not supply the lookup.
                    if (!Context.TryGetLookupObject<IAccountLookup>(BusinessObject.FromAccountId.Value, out accountFrom))
                    {
                        var lookupService = Context.CreateService<IPresentationLookupService>();
                        accountFrom = lookupService.GetAccountLookupById(BusinessObject.FromAccountId.Value);
                    }
                    _accountFrom = new UIAccountLookup(accountFrom);
                    _accountFrom.SetContext(Context);
                }
                return _accountFrom;
            }
            set
            {
                _accountFrom = value;
                // Assigning null clears both the cache and FromAccountId; a lookup whose Id is 42
                // sets FromAccountId to 42.
                BusinessObject.FromAccountId = value != null ? value.Id : (int?)null;
            }
        }

        [BusinessEntityPropertyMapping("ToAccountId")]
        [SecondaryValidationPropertyMapping("FromAccountId")]
        public UIAccountLookup AccountTo
        {
            get
            {
                // Same resolve-once pattern as AccountFrom, keyed on ToAccountId.
                if (_accountTo == null && BusinessObject.ToAccountId != null)
                {
                    IAccountLookup accountTo;
                    if (!Context.TryGetLookupObject<IAccountLookup>(BusinessObject.ToAccountId.Value, out accountTo))
                    {
                        var lookupService = Context.CreateService<IPresentationLookupService>();
                        accountTo = lookupService.GetAccountLookupById(BusinessObject.ToAccountId.Value);
                    }
                    _accountTo = new UIAccountLookup(accountTo);
                    _accountTo.SetContext(Context);
                }
                return _accountTo;
            }
            set
            {
                _accountTo = value;
                BusinessObject.ToAccountId = value != null ? value.Id : (int?)null;
            }
        }

        [BusinessEntityPropertyMapping("DateOccurred")]
        public DateTime? TransferDate
        {
            get { return BusinessObject.DateOccurred; }
            // A null date is written as DateTime.MinValue, so this setter never passes null to the
            // business object.
            set
            {
                if (value != null)
                    BusinessObject.DateOccurred = value.Value;
                else
                    BusinessObject.DateOccurred = DateTime.MinValue;
            }
        }

        [BusinessEntityPropertyMapping("Memo")]
        public string Memo
        {
            get { return BusinessObject.Memo; }
            set { BusinessObject.Memo = value; }
        }

        /// <summary>
        /// Removes only whole Environment.NewLine sequences, so where NewLine is \r\n a lone \n
        /// inside the memo is kept; a null memo stays null.
        /// </summary>
        public string MemoWithoutNewLines
        {
            get
            {
                return Memo != null ? Memo.Replace(Environment.NewLine, string.Empty) : null;
            }
        }

        [BusinessEntityPropertyMapping("EventId")]
        public string Reference
        {
            get
            {
                return string.IsNullOrEmpty(BusinessObject.EventId) ? Languages.Enum_Transactions_AutoIncrement : BusinessObject.EventId;
            }
            // The reverse of the getter: null, empty, or the auto-increment text in any letter
            // case under the current culture is all stored as a null EventId, and reading it back
            // gives the auto-increment text again. Any other text is stored as given.
            set
            {
                //While the value does not exist in the list from the data level, we should pass it down as "Null"
                if (string.IsNullOrEmpty(value) ||
                    string.Equals(Languages.Enum_Transactions_AutoIncrement, value,
                                  StringComparison.CurrentCultureIgnoreCase))
                {
                    BusinessObject.EventId = null;
                }
                else BusinessObject.EventId = value;
            }
        }

        /// <summary>
        /// With no EventId this gives the prefix followed by the auto-increment text, because
        /// Reference supplies that text.
        /// </summary>
        private string GetStatementText()
        {
            return Languages.TransferMoney_PrefixStatementText + Reference;
        }

        [BusinessEntityPropertyMapping("StatementText")]
        public string StatementText
        {
            // The fallback is built on each read and not stored, so it follows later Reference
            // changes until StatementText is set to a non-empty value.
            get { return string.IsNullOrEmpty(BusinessObject.StatementText) ? GetStatementText() : BusinessObject.StatementText; }
            set { BusinessObject.StatementText = value; }
        }

        [BusinessEntityPropertyMapping("Amount")]
        public decimal Amount
        {
            get { return BusinessObject.Amount; }
            set { BusinessObject.Amount = value; }
        }

        [BusinessEntityPropertyMapping("CategoryId")]
        public UICategoryLookup Category
        {
            get
            {
                // Retried on each read while _category is null, including when BuildLookup
                // returned null the last time.
                if( _category == null )
                {
                    _category = BuildLookup<UICategoryLookup, ICategoryLookup>(BusinessObject.CategoryId);
                }
                return _category;
            }
            set
            {
                _category = value;
                BusinessObject.CategoryId = value != null ? value.Id : (int?)null;
            }
        }
        /// <summary>
        /// Exposes the stored id without building the lookup wrapper that Category creates.
        /// </summary>
        public int? CategoryId
        {
            get
            {
                return BusinessObject.CategoryId;
            }
        }
        [BusinessEntityPropertyMapping("IsElectronicallyProcessed")]
        public bool IsElectronic
        {
            get { return BusinessObject.IsElectronicallyProcessed; }
            set { BusinessObject.IsElectronicallyProcessed = value; }
        }

        /// <summary>
        /// Read-only flag taken from the business object, with DateOccurred named as its secondary
        /// validation property.
        /// </summary>
        [BusinessEntityPropertyMapping("DateOccurredIs13Period")]
        [SecondaryValidationPropertyMapping("DateOccurred")]
        public bool Is13Period
        {
            get { return BusinessObject.DateOccurredIs13Period; }
        }

        /// <summary>
        /// In template-edit mode an ITransferMoneyEvent is validated through the template path; any
        /// other entity, or normal mode, uses the base validation.
        /// </summary>
        protected override IEnumerable<IValidationResult> OnBackgroundWorkerValidate(object entity, IEnumerable<string> propertyNames)
        {
            if (IsInEditTemplateMode && entity != null && entity is ITransferMoneyEvent)
            {
                return GetValidationResultsOnEditTemplateMode((ITransferMoneyEvent)entity, propertyNames);
            }
            return base.OnBackgroundWorkerValidate(entity, propertyNames);
        }

        /// <summary>
        /// Copies the base results, then adds one TransferDate warning in either case. It carries
        /// the PostDatedTransaction code when the user preference is on and the date is after the
        /// client's today, and no code otherwise. With the preference on, a transfer dated tomorrow
        /// gets the post-dated code, while one dated today gets the plain warning. A null
        /// TransferDate compares as false and takes the plain branch.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            List<IUIValidationResult> decoratorValidationResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));
            if (Context.UserPreferences.WarnBeforeRecordingPostDatedTransactions && TransferDate > DateUtility.TodayForClient())
            {
                decoratorValidationResults.Add(new UIValidationResult(this, "TransferDate", Severity.Warning, UIValidationCode.PostDatedTransaction));
            }
            else
            {
                decoratorValidationResults.Add(new UIValidationResult(this, "TransferDate", Severity.Warning));
            }
            return decoratorValidationResults;
        }

        /// <summary>
        /// Passes true as the third argument of GetValidationResults; this is the call used while
        /// editing a template.
        /// </summary>
        private IEnumerable<IValidationResult> GetValidationResultsOnEditTemplateMode(ITransferMoneyEvent businessObject, IEnumerable<string> propertyNames)
        {
            return GetValidationResults(businessObject, propertyNames, true);
        }
    }
}
