/*
 * Holds a transaction date entered in the UI and validates it against company and accounting dates
 * from the context. The date starts as the client's today and raises a change notice only when it
 * actually changes. ExtendUIRules adds required and invalid-date rules for TransactionDate to
 * whatever the base supplies. ExtendUIValidationResults then adds exactly one date result, chosen
 * in a fixed order: conversion date, lock date, start of financial year, post-dating, and
 * otherwise success.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.ToDoList
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UITransactionDate : UIObject<IUITransactionDate>
  {
    public UITransactionDate()
    {
      // Starting at the client's today means the post-dated check does not fire on that same day,
      // because that check needs a date after today.
      _transactionDate = DateUtility.TodayForClient();
    }

    private DateTime _transactionDate;

    private bool UserHasAccessToRollback
    {
      get
      {
        // Decides whether a date before the start of the financial year gets a warning or a block.
        return Context.CurrentUser.HasEntitlement(SystemEntitlementId.LockDatesRollbackEntries);
      }
    }

    public DateTime TransactionDate
    {
      get { return _transactionDate; }
      set
      {
        // Setting the same value again raises no change event.
        if (_transactionDate != value)
        {
          _transactionDate = value;
          InvokeUIPropertyChanged("TransactionDate");
        }
      }
    }

    public DateTime StartOfFinancialYear
    {
      get { return Context.AccountingProperties.StartOfFinancialYear; }
    }

    public DateTime? ConversionDate
    {
      get { return Context.AccountingProperties.ConvertDate; }
    }

    public DateTime? LockDate
    {
      get { return Context.CompanyPreferences.LockDate; }
    }

    protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
    {
      // The base rules come first. A null from the base is treated as an empty list, so no null is
      // iterated.
      uiRules = base.ExtendUIRules(uiRules);

      var extendedRules = new List<IUIBusinessRuleDescriptor>();
      if (uiRules != null)
        extendedRules = new List<IUIBusinessRuleDescriptor>(uiRules);

      // Both rules target TransactionDate by name and take no parameters. The two strings name the
      // UI rule and its business-rule counterpart.
      var rule1 = new UIBusinessRuleDescriptor(GetType(), "TransactionDate", "CommonRules.DateTimeRequired", "CommonBusinessRules.DateTimeRequired", new List<RuleParameter>());

      extendedRules.Add(rule1);

      var rule2 = new UIBusinessRuleDescriptor(GetType(), "TransactionDate", "CommonRules.DateTimeInvalid", "CommonBusinessRules.DateTimeInvalid", new List<RuleParameter>());

      extendedRules.Add(rule2);

      return extendedRules;
    }

    protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results,
                                                                                 string wrappedPropertyName)
    {
      var extendedResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

      // Only the first matching branch adds a result. For example, a date before both the
      // conversion date and the lock date reports only the conversion-date error. The lock date is
      // considered only when the LockPeriods preference is on.
      if (ConversionDate != null && TransactionDate < ConversionDate)
        extendedResults.Add(new UIValidationResult(this, "TransactionDate", Severity.Blocking, UIValidationCode.TransactionOccursBeforeConversionDate));
      else if (Context.CompanyPreferences.LockPeriods
               && LockDate != null && TransactionDate < LockDate)
        extendedResults.Add(new UIValidationResult(this, "TransactionDate", Severity.Blocking, UIValidationCode.TransactionInLockedPeriod));
      else if (TransactionDate < StartOfFinancialYear)
      {
        // With the rollback entitlement, a date before the financial year start is allowed with a
        // warning; without it, the date is blocked. For example, a date one day before the year
        // start gives a Warning for entitled users and Blocking for others.
        if (UserHasAccessToRollback)
          extendedResults.Add(new UIValidationResult(this, "TransactionDate", Severity.Warning, UIValidationCode.RolloverEntryExiting));
        else
          extendedResults.Add(new UIValidationResult(this, "TransactionDate", Severity.Blocking, UIValidationCode.TransactionDateLocked));
      }
      else if (Context.UserPreferences.WarnBeforeRecordingPostDatedTransactions && TransactionDate > DateUtility.TodayForClient())
      {
        // A post-dated transaction only warns, and only when the user preference asks for that
        // warning.
        extendedResults.Add(new UIValidationResult(this, "TransactionDate", Severity.Warning, UIValidationCode.PostDatedTransaction));
      }
      else
        extendedResults.Add(new UIValidationResult(this, "TransactionDate", Severity.Warning, UIValidationCode.Success));

      // The list holds the base results plus exactly one TransactionDate entry. When nothing
      // applies, that entry is Success at Warning severity.
      return extendedResults;
    }
  }
}
