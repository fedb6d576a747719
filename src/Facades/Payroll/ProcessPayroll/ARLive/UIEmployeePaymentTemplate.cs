/*
 * Wraps one employee payment template business object for the pay run screen, passing most
 * properties straight through and adding lookups, display strings and validation. The account,
 * category, employee, statement text, UI lines and linked categories are built on first read and
 * held in private fields. A PaymentMethod change, ResetPaymentTemplateLines and
 * ResetLinkedPayrollCategoriesToEntitlementLines each drop the matching cache, so the next read
 * rebuilds it. SetReferenceDataContainer must be called before the lines or linked categories are
 * first read, because both read from the container. Validation runs through a delegate that starts
 * as InternalValidateResults.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.Extensions;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.API.Resources;
using static VALNEVIK.Huxley.API.ValidationCodes;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API.Constants;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.API.Extensions;
using VALNEVIK.Huxley.UI.API.Interfaces;
using VALNEVIK.Huxley.UI.API.Services.PackageData;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Framework.ServiceInteractions;
using VALNEVIK.Huxley.UI.Framework.ServiceInteractions.Payroll;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Enums;
using VALNEVIK.Huxley.Utilities.Extensions;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
  public class UIEmployeePaymentTemplate : UIEntity<IEmployeePaymentTemplate>
  {
    #region Fields

    /// <summary>
    /// Default account for the current payment method; cleared when PaymentMethod changes, rebuilt
    /// by the Account getter, or set directly through InjectAccountId.
    /// </summary>
    private UIAccountLookup _account;
    private UICategoryLookup _category;
    private UICardLookup _employee;
    private string _statementText;
    private IPayRunReferenceDataContainer _referenceDataContainer;
    /// <summary>
    /// UI wrappers for Lines plus the extra expense rows added in PaymentTemplateLines; null means
    /// not yet built.
    /// </summary>
    private UIEmployeePaymentTemplateLineBaseList _uiLines;
    /// <summary>
    /// May hold duplicate ids; the public getter hands out a distinct copy.
    /// </summary>
    private List<int> _linkedPayrollCategoriesToEntitlementLines;

    #endregion

    #region Constructor

    public UIEmployeePaymentTemplate(IEmployeePaymentTemplate employeePaymentTemplate)
      : base(employeePaymentTemplate)
    {
      // Default strategy; ExtendUIValidationResults calls whatever delegate is stored here, and
      // code in the same assembly can replace it.
      ExtendUIValidationStrategy = InternalValidateResults;
    }

    #endregion

    #region Properties

    [SecondaryValidationPropertyMapping("TransactionNumber")]
    public PaymentMethodEmployee PaymentMethod
    {
      get { return BusinessObject.PaymentMethod; }
      set
      {
        // Returning early on an unchanged value keeps a resolved or injected account.
        if (BusinessObject.PaymentMethod == value) return;

        // Clearing the cache makes Account resolve the default for the new method on its next
        // read, which the DependsOn("PaymentMethod") properties rely on.
        _account = null;
        BusinessObject.PaymentMethod = value;
      }
    }

    public bool ChequeAlreadyPrinted
    {
      get { return BusinessObject.ChequeAlreadyPrinted; }
      set { BusinessObject.ChequeAlreadyPrinted = value; }
    }

    public UIDocumentAction DeliveryStatus
    {
      get { return BusinessObject.DeliveryStatus.ConvertDocumentActionToUIDocumentAction(); }
      set { BusinessObject.DeliveryStatus = value.ConvertUIDocumentActionToDocumentAction(); }
    }

    [BusinessEntityPropertyMapping(typeof(IUIEmployeePaymentTemplateLineBase), "Amount")]
    public decimal NetAmount
    {
      // Computed by the business object on every read, so it follows line edits without any cache.
      get { return BusinessObject.CalculatedNetAmount(); }
    }

    public string NetAmountDisplayString
    {
      get { return NetAmount.ToString("C2"); }
    }

    public IDictionary<int, IEmployeePaymentTemplateAllocation> EmployeePaymentTemplateAllocations
    {
      get { return BusinessObject.EmployeePaymentTemplateAllocations; }
    }

    private IList<IEmployeePaymentTemplateLineBase> Lines
    {
      get { return BusinessObject.Lines; }
    }

    public UIAccountLookup Account
    {
      get
      {
        if (_account == null)
        {
          // Maps each payment method to the default-account setting to search for, e.g. Cheque
          // uses ChequeOutstandingAccount.
          var paymentMethodDefaultAccountMapping = new Dictionary<PaymentMethodEmployee, DefaultAccountSettingType>
            {
              {PaymentMethodEmployee.Cash, DefaultAccountSettingType.CashStatementAccount},
              {PaymentMethodEmployee.Cheque, DefaultAccountSettingType.ChequeOutstandingAccount},
              {PaymentMethodEmployee.ElectronicPayment, DefaultAccountSettingType.PayrollPaymentAccount}
            };
          // SingleOrDefault expects at most one default account per setting type; with none the
          // getter returns null and caches nothing, so the next read searches again.
          var queryDefaultAccount = Context.DefaultAccounts.SingleOrDefault(a => a.SettingType == paymentMethodDefaultAccountMapping[BusinessObject.PaymentMethod]);
          if (queryDefaultAccount == null) return null;

          var id = queryDefaultAccount.AccountId;
          _account = BuildLookup<UIAccountLookup, IAccountLookup>(id);
        }

        return _account;
      }
    }


    [DependsOn("PaymentMethod")]
    public string AccountNumber
    {
      // Account can be null when no default account is set up. These three getters then return
      // empty text.
      get { return Account == null ? string.Empty : Account.DisplayAccountText; }
    }

    [DependsOn("PaymentMethod")]
    public string AccountName
    {
      get { return Account == null ? string.Empty : Account.AccountName; }
    }

    [DependsOn("PaymentMethod")]
    public string CurrentBalanceDisplayString
    {
      get { return Account == null ? string.Empty : Account.CurrentBalance.ToString("C2"); }
    }



    public int? CategoryId
    {
      get { return BusinessObject.CategoryId; }
      set { BusinessObject.CategoryId = value; }
    }

    [BusinessEntityPropertyMapping("CategoryId")]
    public UICategoryLookup Category
    {
      get
      {
        if (_category == null)
        {
          _category = BuildLookup<UICategoryLookup, ICategoryLookup>(BusinessObject.CategoryId);
        }

        return _category;
      }
      set
      {
        // The id and the cached lookup are kept in step; null clears both.
        BusinessObject.CategoryId = (value == null ? (int?)null : value.Id);
        _category = value;
      }
    }

    [BusinessEntityPropertyMapping("EmployeeId")]
    public UICardLookup Employee
    {
      // Built from EmployeeId on first read.
      get { return _employee ?? (_employee = BuildLookup<UICardLookup, ICardLookup>(BusinessObject.EmployeeId)); }
      set
      {
        // Setting null only clears the cached lookup and leaves EmployeeId as it was, so the next
        // read rebuilds the lookup for that same employee.
        if (_employee == value) return;
        _employee = value;
        if (value != null)
          BusinessObject.EmployeeId = value.Id;
      }
    }

    [BusinessEntityPropertyMapping(typeof(UIEmployeePaymentTemplate), "StatementText")]
    public string StatementText
    {
      get
      {
        // Only the allocation stored under key 1 is read; if that key is absent the value stays
        // null and is looked up again next time.
        if (_statementText == null && BusinessObject.EmployeePaymentTemplateAllocations.Any())
        {
          IEmployeePaymentTemplateAllocation employeePayrollTemplateAllocation;
          BusinessObject.EmployeePaymentTemplateAllocations.TryGetValue(1, out employeePayrollTemplateAllocation);
          if (employeePayrollTemplateAllocation != null)
            _statementText = employeePayrollTemplateAllocation.BankingDetails.Detail1;
        }
        return _statementText;
      }
      set
      {
        if (_statementText == value) return;

        _statementText = value;
        // Writes the same text into every allocation, so all of them carry one statement text.
        BusinessObject.EmployeePaymentTemplateAllocations.Values.ForEach(t => t.BankingDetails.Detail1 = value);
        InvokeUIPropertyChanged("StatementText");
      }
    }

    public string Memo
    {
      get { return BusinessObject.Memo; }
      set { BusinessObject.Memo = value; }
    }

    public string TransactionNumber
    {
      get
      {
        // A null or empty stored number is shown as the localised auto-increment text.
        if (string.IsNullOrEmpty(BusinessObject.TransactionNumber))
          return Languages.Enum_Transactions_AutoIncrement;
        return BusinessObject.TransactionNumber;
      }
      set
      {
        // Typing that text back, in any letter case, stores null again, so the round trip keeps
        // auto-numbering.
        if (string.IsNullOrEmpty(value) || string.Equals(Languages.Enum_Transactions_AutoIncrement, value, System.StringComparison.CurrentCultureIgnoreCase)) 
          BusinessObject.TransactionNumber = null;
        else
          BusinessObject.TransactionNumber = value;
      }
    }

    public string Address
    {
      get { return BusinessObject.Address; }
      set { BusinessObject.Address = value; }
    }

    public EtpCodeType? EtpReason
    {
      get { return BusinessObject.EtpReason;}
      set { BusinessObject.EtpReason = value; }
    }

    [DependsOn("PaymentMethod")]
    public bool IsPaymentMethodElectronic
    {
      get
      {
        return PaymentMethod == PaymentMethodEmployee.ElectronicPayment;
      }
    } 

    #endregion

    #region Public Methods

    /// <summary>
    /// Overrides the resolved default account until PaymentMethod next changes.
    /// </summary>
    internal void InjectAccountId(UIAccountLookup account)
    {
      _account = account;
    }

    public void SetReferenceDataContainer(IPayRunReferenceDataContainer container)
    {
      _referenceDataContainer = container;
    }

    /// <summary>
    /// Makes PaymentTemplateLines rebuild on its next read, picking up a new container or changed
    /// Lines.
    /// </summary>
    public void ResetPaymentTemplateLines()
    {
      _uiLines = null;
    }

    [BusinessEntityPropertyMapping("Lines")]
    public UIEmployeePaymentTemplateLineBaseList PaymentTemplateLines
    {
      get
      {
        if (_uiLines == null)
        {
          // Built from the business Lines; the container must already be set, since it is injected
          // into every line here.
          _uiLines = this.BuildUIObject<IEmployeePaymentTemplateLineBase, UIEmployeePaymentTemplateLineBaseList>(Lines);

          _uiLines.ForEach(a => a.InjectReferenceDataContainer(_referenceDataContainer));

          // Set the default account for earning lines
          var earningLines = _uiLines.Where(a => a is UIEmployeePaymentTemplateEntitlementLine);
          foreach (var entitlementLine in earningLines)
          {
            // FirstOrDefault on the dictionary gives a default pair with a null Value when no
            // entry matches the employee, and the line's account is then left unchanged.
            var payrollDetails = _referenceDataContainer.EmployeePayrollDetails.FirstOrDefault(a => a.Value.EmployeeId == BusinessObject.EmployeeId);
            if (payrollDetails.Value != null)
            {
              entitlementLine.AccountId = payrollDetails.Value.WagesExpenseAccountId;
            }
          }

          var taxLines = _uiLines.OfType<UIEmployeePaymentTemplateTaxLine>();
          foreach (var line in taxLines)
          {
            // Tax lines carry the template's employee id.
            line.EmployeeId = BusinessObject.EmployeeId;
          }

          // Add any expense lines
          var expenseLines = _uiLines.Where(a => a is UIEmployeePaymentTemplateExpenseLine).ToList();
          // The ToList snapshot matters, because adding to _uiLines while a lazy query over it is
          // being enumerated would fail. Each expense line gets a second, generated wrapper over
          // the same business object, appended with AllowAdd off.
          foreach (var line in expenseLines)
          {
            var expenseLine = this.BuildUIObject<IEmployeePaymentTemplateExpenseLine, UIEmployeePaymentTemplateExpenseLineGenerated>(line.BusinessObject as IEmployeePaymentTemplateExpenseLine);
            expenseLine.AllowAdd = false;
            expenseLine.InjectReferenceDataContainer(_referenceDataContainer);
            _uiLines.Add(expenseLine);
          }

          // Add any superannuation expense lines
          var superannuationExpenseLines = _uiLines.Where(a => a is UIEmployeePaymentTemplateSuperannuationExpenseLine).ToList();
          // Same pattern as the expense lines, for superannuation expense lines.
          foreach (var line in superannuationExpenseLines)
          {
            var superannuationExpenseLine = this.BuildUIObject<IEmployeePaymentTemplateSuperannuationExpenseLine, UIEmployeePaymentTemplateSuperannuationExpenseLineGenerated>(line.BusinessObject as IEmployeePaymentTemplateSuperannuationExpenseLine);
            superannuationExpenseLine.AllowAdd = false;
            superannuationExpenseLine.InjectReferenceDataContainer(_referenceDataContainer);
            _uiLines.Add(superannuationExpenseLine);
          }
        }
        return _uiLines;
      }
    }
    #endregion

    #region private methods
    private IEnumerable<IUIValidationResult> InternalValidateResults(List<IUIValidationResult> results, string wrappedPropertyName)
    {
      // Calls the base implementation directly rather than the override, so it does not loop back
      // through the delegate.
      var validationResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

      // The checks below run for a whole-object validation (blank name) or for StatementText; any
      // other property gets only the base results.
      if (!string.IsNullOrWhiteSpace(wrappedPropertyName) && wrappedPropertyName != "StatementText") return validationResults;

      if (PaymentMethod == PaymentMethodEmployee.ElectronicPayment)
      {
        // Empty text fails both checks, blank here and the regex below, which needs at least one
        // character. Null fails only this one. The pattern is anchored only at the start, so "ABC
        // 1" passes while " ABC" fails.
        if (string.IsNullOrWhiteSpace(StatementText))
        {
          validationResults.Add(new UIValidationResult(this, "StatementText", Severity.Error,
            (UIValidationCode)ValidationCodePayroll.PayrollPaymentTemplateMissingStatementText, null, UIViewType.Unknown));
        }

        if (StatementText != null && !System.Text.RegularExpressions.Regex.Match(StatementText, "^[A-Za-z0-9/&\\-.]+").Success)
        {
          validationResults.Add(new UIValidationResult(this, "StatementText", Severity.Error,
            (UIValidationCode)ValidationCodePayroll.PayrollPaymentTemplateStatementTextInvalidEntry, null, UIViewType.Unknown));
        }
      }

      // Zero and negative totals give warnings, not errors, and are checked for every payment
      // method.
      if (NetAmount < 0)
      {
        validationResults.Add(new UIValidationResult(this, "NetAmount", Severity.Warning, ValidationCodeAccountsAu.NetAmountIsLessThanZeroForChequeGeneration, null, UIViewType.Unknown));
      }
      else if (NetAmount == 0)
      {
        validationResults.Add(new UIValidationResult(this, "NetAmount", Severity.Warning, ValidationCodeAccountsAu.NetAmountIsZeroForChequeGeneration, null, UIViewType.Unknown));
      }

      return validationResults;
    }

    internal Func<List<IUIValidationResult>, string, IEnumerable<IUIValidationResult>> ExtendUIValidationStrategy { get; set; }
    /// <summary>
    /// Every validation extension goes through the stored delegate.
    /// </summary>
    protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
    {
      return ExtendUIValidationStrategy(results, wrappedPropertyName);
    }
    #endregion

    public IList<int> LinkedPayrollCategoriesToEntitlementLines
    {
      get
      {
        // Built from the business Lines on first read, so the reference container must be set
        // first; each entitlement line's category adds its linked hourly wage category ids.
        if (_linkedPayrollCategoriesToEntitlementLines == null)
        {
          _linkedPayrollCategoriesToEntitlementLines = new List<int>();
          var entitlementLines = Lines.OfType<IEmployeePaymentTemplateEntitlementLine>();
          foreach (var line in entitlementLines)
          {
            var entitlementPayrollCategory = (IPayrollCategoryValidationProjection)_referenceDataContainer.PayrollCategories[line.EntitlementPayrollCategoryId];
            var linkedPayrollCategoryIds = entitlementPayrollCategory.LinkedHourlyWagesPayrollCategoryIds;
            _linkedPayrollCategoriesToEntitlementLines.AddRange(linkedPayrollCategoryIds);
          }
        }
        // Returns a new distinct list on each call, e.g. a cached [4, 7, 7, 9] gives [4, 7, 9];
        // changing the returned list does not touch the cache.
        return _linkedPayrollCategoriesToEntitlementLines.Distinct().ToList();
      }
    }

    public void ResetLinkedPayrollCategoriesToEntitlementLines()
    {
      // The next read rebuilds the list from the current Lines.
      _linkedPayrollCategoriesToEntitlementLines = null;
    }
  }
}
