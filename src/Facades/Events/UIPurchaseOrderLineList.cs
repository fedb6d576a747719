namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using VALNEVIK.Huxley.API.Entities;
  using VALNEVIK.Huxley.API.Entities.Lines;
  using VALNEVIK.Huxley.API.Enums;
  using VALNEVIK.Huxley.API.Katana.Events;
  using VALNEVIK.Huxley.API.Services.Events;
  using VALNEVIK.Huxley.UI.API.Base;
  using VALNEVIK.Huxley.UI.Framework;
  using VALNEVIK.Huxley.UI.Framework.BusinessRules;
  using VALNEVIK.Huxley.UI.Framework.Model;
  using VALNEVIK.Huxley.UI.Framework.ModelProperties;
  using VALNEVIK.Huxley.UI.Model.Facades.Base;
  using VALNEVIK.Huxley.Utilities;
  using VALNEVIK.Huxley.API.ValueObjects;
  using Severity = VALNEVIK.Huxley.API.Core.Validation.Severity;
  using UIValidationCode = VALNEVIK.Huxley.UI.API.Enums.UIValidationCode;
  using UIViewType = VALNEVIK.Huxley.UI.API.Enums.UIViewType;

  public class UIPurchaseOrderLineList
    : UIEntityList<UIPurchaseOrderLineBase, IPurchaseOrderLineBase>, IUITaxInformationList
  {
    #region Private Fields

    private LayoutType _layoutType;

    private UIPurchaseOrder _parent;

    #endregion

    #region Constructors

    public UIPurchaseOrderLineList()
    {
    }

    public UIPurchaseOrderLineList(System.Collections.Generic.IList<IPurchaseOrderLineBase> list)
      : base(list)
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the layout type.
    /// </summary>
    public LayoutType LayoutType
    {
      get
      {
        return this._layoutType;
      }

      set
      {
        this._layoutType = value;
      }
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Null items are silently dropped. A new line added after the list has a parent receives that
    /// parent immediately, so it never exists in the list without an order reference.
    /// </summary>
    protected override void InsertItem(int index, UIPurchaseOrderLineBase item)
    {
      if (item != null)
      {
        base.InsertItem(index, item);

        if (this._parent != null)
        {
          item.InjectParentUIOrder(this._parent);
        }
      }
    }

    protected override void RemoveItem(int index)
    {
      var lineToRemove = this[index];

      var lineToRemoveBO = lineToRemove.BusinessObject;

      base.RemoveItem(index);
    }

    /// <summary>
    /// Define all possible list changed types that we should trigger the save visibility update on here
    /// </summary>
    protected override void OnListChanged(ListChangedEventArgs e)
    {
      // ItemChanged events are not forwarded. Only structural changes such as add, remove and
      // reset reach listeners, so editing a field on a line does not raise a list-level change.
      if (e.ListChangedType != ListChangedType.ItemChanged)
      {
        base.OnListChanged(e);
      }
    }

    /// <summary>
    /// The layout type decides which kind of line a new row creates; any unlisted layout gets a
    /// plain line.
    /// </summary>
    protected override IPurchaseOrderLineBase GetNewBusinessObject()
    {
      var service = this.Context.CreateService<VALNEVIK.Huxley.API.Services.OrderQuote.IPurchaseOrderService>(false);

      switch (this.LayoutType)
      {
        case LayoutType.Items:
          return service.GetNewItemLine();
        case LayoutType.Miscellaneous:
          return service.GetNewMiscellaneousLine();
        case LayoutType.Professional:
          return service.GetNewProfessionalLine();
        default:
          return service.GetNewLine();
      }
    }

    /// <summary>
    /// Order matters. More specific line interfaces are tested before the broader ones, so a
    /// business object implementing several of them maps to the first match. The financial-line
    /// check sits after the item and plain-line checks.
    /// </summary>
    protected override Type GetNewUIObjectType(IPurchaseOrderLineBase businessObject)
    {
      if (businessObject is IPurchaseOrderHeaderLine)
      {
        return typeof(UIPurchaseOrderHeaderLine);
      }

      if (businessObject is IPurchaseOrderSubTotalLine)
      {
        return typeof(UIPurchaseOrderSubTotalLine);
      }

      if (businessObject is IPurchaseOrderFreightLine)
      {
        return typeof(UIPurchaseOrderFreightLine);
      }

      if (businessObject is IPurchaseOrderItemLine)
      {
        return typeof(UIPurchaseOrderItemLine);
      }

      if (businessObject is IPurchaseOrderLine
          || businessObject is IPurchaseOrderMiscellaneousLine
          || businessObject is IPurchaseOrderProfessionalLine)
      {
        return typeof(UIPurchaseOrderLine);
      }

      if (businessObject is IPurchaseOrderFinancialLine)
      {
        return typeof(UIPurchaseOrderFinancialLine);
      }

      return base.GetNewUIObjectType(businessObject);
    }

    protected override bool AllowedToIncludeInList(UIPurchaseOrderLineBase uiObject)
    {
      // Freight lines are never shown as list rows.
      if (uiObject is UIPurchaseOrderFreightLine)
      {
        return false;
      }

      return base.AllowedToIncludeInList(uiObject);
    }

    #endregion

    #region Internal Operations

    /// <summary>
    /// Handles the three currency transitions. Local to foreign copies the local amounts into the
    /// foreign fields. Foreign to local moves the foreign amounts back into the local fields and
    /// clears the foreign ones. Foreign to foreign recalculates the local amounts from the foreign
    /// amounts. Local to local does nothing.
    /// </summary>
    internal void HandleCurrencyChange(bool wasLocalCurrency, bool isLocalCurrency)
    {
      this.OfType<UIPurchaseOrderFinancialLine>().ForEach(
        line =>
          {
            if (wasLocalCurrency && !isLocalCurrency)
            {
              var itemLine = line as UIPurchaseOrderItemLine;
              if (itemLine != null)
              {
                itemLine.UnitAmountForeign = itemLine.UnitAmount;
              }

              line.AmountForeign = line.Amount;
            }

            if (!wasLocalCurrency && isLocalCurrency)
            {
              // The foreign amount is read before it is zeroed, so the line keeps its value in the
              // new local currency.
              var localAmount = line.AmountForeign;
              var itemLine = line as UIPurchaseOrderItemLine;
              if (itemLine != null)
              {
                var unitAmountForeign = itemLine.UnitAmountForeign;
                itemLine.UnitAmountForeign = null;
                // A missing foreign unit amount becomes a local unit amount of 0.
                itemLine.UnitAmount = unitAmountForeign ?? 0.00m;
              }

              line.AmountForeign = 0.00m;
              line.Amount = localAmount;
            }

            if (!wasLocalCurrency && !isLocalCurrency)
            {
              // Calculate local amounts from foreign amounts
              var itemLine = line as UIPurchaseOrderItemLine;
              if (itemLine != null)
              {
                itemLine.CalculateUnitAmountFromUnitAmountForeign();
              }

              line.CalculateTaxAmount();
              line.CalculateLocalAmountFromForeignAmount();
            }
          });
    }

    internal void OnCurrencyChange(bool wasLocalCurrency, bool isLocalCurrency)
    {
      this.ForEach(x => x.OnCurrencyChanged(wasLocalCurrency, isLocalCurrency));
    }

    /// <summary>
    /// All item unit amounts are converted first, then tax and local amounts are calculated for
    /// every financial line, including item lines.
    /// </summary>
    internal void CalculateLocalAmountsFromForeignAmounts()
    {
      this.OfType<UIPurchaseOrderItemLine>().ForEach(
        line => line.CalculateUnitAmountFromUnitAmountForeign());

      this.OfType<UIPurchaseOrderFinancialLine>().ForEach(
        line =>
          {
            line.CalculateTaxAmount();
            line.CalculateLocalAmountFromForeignAmount();
          });
    }

    /// <summary>
    /// The parent is stored so lines inserted later also receive it in InsertItem.
    /// </summary>
    internal void InjectParentUIOrder(UIPurchaseOrder parent)
    {
      this._parent = parent;
      this.ForEach(x => x.InjectParentUIOrder(parent));
    }

    internal void RecalculateAllTax()
    {
      var txLines = this.Where(x => x is UIPurchaseOrderFinancialLine).Cast<UIPurchaseOrderFinancialLine>();

      txLines.ForEach(x => ((UIPurchaseOrderFinancialLine)x).CalculateTaxAmount());

      // A Reset is raised explicitly because per-line changes are not forwarded by OnListChanged.
      this.InvokeListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
    }
    
    /// <summary>
    /// No list notification is raised for the date change, unlike the tax recalculation and
    /// tax-exclusive updates.
    /// </summary>
    internal void SetDateOccurred(DateTime dateOccurred)
    {
      var txLines = this.Where(x => x is UIPurchaseOrderFinancialLine).Cast<UIPurchaseOrderFinancialLine>();

      txLines.ForEach(x => ((UIPurchaseOrderFinancialLine)x).DateOccurred = dateOccurred);
    }

    internal void SetIsTaxExclusive(bool isTaxExclusive)
    {
      var txLines = this.Where(x => x is UIPurchaseOrderFinancialLine).Cast<UIPurchaseOrderFinancialLine>();

      txLines.ForEach(x => ((UIPurchaseOrderFinancialLine)x).IsTaxExclusive = isTaxExclusive);

      this.InvokeListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
    }

    #endregion

    #region IUITaxInformationList Members

    /// <summary>
    /// Only lines implementing the tax information item interface are returned. A snapshot list is
    /// built, so later changes to this list do not affect the returned sequence.
    /// </summary>
    System.Collections.Generic.IEnumerable<IUITaxInfomationListItem> IUITaxInformationList.GetListItems()
    {
      var lineList = new System.Collections.Generic.List<IUITaxInfomationListItem>();
      foreach (var item in this)
      {
        if (item is IUITaxInfomationListItem)
        {
          lineList.Add((IUITaxInfomationListItem)item);
        }
      }

      return lineList.AsEnumerable();
    }

    #endregion
  }

  /// <summary>
  /// Represents a list of Purchase Event Items that are displayed in the purchasing home screen.
  /// </summary>
  public class UIPurchaseEventList : UIEntityList<UIPurchaseEvent, IPurchaseEvent>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="UIPurchaseEventList"/> class.
    /// </summary>
    public UIPurchaseEventList()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UIPurchaseEventList"/> class around a list of purchase events.
    /// </summary>
    /// <param name="purchaseEventList">the list of purchase events.</param>
    public UIPurchaseEventList(System.Collections.Generic.IEnumerable<IPurchaseEvent> purchaseEventList)
      : base(purchaseEventList)
    {
    }

    #endregion
  }

  /// <summary>
  /// Represents the data bundle for a deposit schedule (UI-only).
  /// </summary>
  public class DepositScheduleData
  {
    /// <summary>
    /// Gets or sets the invoice total amount.
    /// </summary>
    public decimal InvoiceTotal { get; set; }

    /// <summary>
    /// Gets or sets the invoice occurred date.
    /// </summary>
    public DateTime InvoiceOccurredDate { get; set; }

    /// <summary>
    /// Gets or sets the deposit amount.
    /// </summary>
    public decimal DepositAmount { get; set; }

    /// <summary>
    /// Gets or sets the deposit due date.
    /// </summary>
    public DateTime? DepositDueDate { get; set; }

    /// <summary>
    /// Gets or sets the balance due date.
    /// </summary>
    public DateTime? BalanceDueDate { get; set; }

    /// <summary>
    /// Gets or sets the terms payment type for determining balance due date requirements.
    /// </summary>
    public TermsPaymentType TermsPaymentType { get; set; }
  }

  /// <summary>
  /// Represents the data for editing a payment schedule.
  /// </summary>
  public class PaymentScheduleEditData
  {
    /// <summary>
    /// Gets or sets the invoice total (for split calculations).
    /// </summary>
    public decimal InvoiceTotal { get; set; }

    /// <summary>
    /// Gets or sets the invoice date (starting point for accumulation).
    /// </summary>
    public DateTime InvoiceOccurredDate { get; set; }

    /// <summary>
    /// Gets or sets the invoice due date (starting point for due date calculation).
    /// </summary>
    public DateTime InvoiceDueDate { get; set; }

    /// <summary>
    /// Gets or sets the invoice terms payment type (used when events are cleared).
    /// </summary>
    public TermsPaymentType? InvoiceTermsPaymentType { get; set; }

    /// <summary>
    /// Gets or sets the existing invoice payment schedules (events).
    /// </summary>
    public List<IInvoicePaymentSchedule> Schedules { get; set; } = new List<IInvoicePaymentSchedule>();

    /// <summary>
    /// Gets or sets the current payment schedule type
    /// </summary>
    public InvoicePaymentScheduleType PaymentType { get; set; } = InvoicePaymentScheduleType.Once;
  }

  /// <summary>
  /// Represents the NPS survey response data passed between the split-payment feedback
  /// screen and the host SchedulePaymentsScreen.
  /// </summary>
  [Serializable]
  public class PaymentScheduleFeedbackResponse
  {
    /// <summary>Gets or sets the ease-of-use score.</summary>
    public int? EaseOfUseScore { get; set; }

    /// <summary>Gets or sets the functionality score.</summary>
    public int? FunctionalityScore { get; set; }

    /// <summary>Gets or sets the optional free-text comments.</summary>
    public string Comments { get; set; }
  }

  /// <summary>
  /// Represents the UI for the NPS survey response data.
  /// </summary>
  public class UIPaymentScheduleFeedbackResponse : UIObject<PaymentScheduleFeedbackResponse>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="UIPaymentScheduleFeedbackResponse"/> class around a
    /// <see cref="PaymentScheduleFeedbackResponse"/> business object.
    /// </summary>
    /// <param name="response">The NPS survey response being wrapped.</param>
    public UIPaymentScheduleFeedbackResponse(PaymentScheduleFeedbackResponse response)
      : base(response)
    {
    }

    #endregion

    #region UI Properties

    /// <summary>
    /// Gets or sets the ease-of-use score.
    /// </summary>
    [BusinessEntityPropertyMapping("EaseOfUseScore")]
    public int? EaseOfUseScore
    {
      get
      {
        return BusinessObject.EaseOfUseScore;
      }

      set
      {
        // Setting an equal value raises no change notification.
        if (BusinessObject.EaseOfUseScore == value)
        {
          return;
        }

        BusinessObject.EaseOfUseScore = value;
        InvokeUIPropertyChanged(nameof(EaseOfUseScore));
      }
    }

    /// <summary>
    /// Gets or sets the functionality score.
    /// </summary>
    [BusinessEntityPropertyMapping("FunctionalityScore")]
    public int? FunctionalityScore
    {
      get
      {
        return BusinessObject.FunctionalityScore;
      }

      set
      {
        if (BusinessObject.FunctionalityScore == value)
        {
          return;
        }

        BusinessObject.FunctionalityScore = value;
        InvokeUIPropertyChanged(nameof(FunctionalityScore));
      }
    }

    /// <summary>
    /// Gets or sets the optional free-text comments.
    /// </summary>
    [BusinessEntityPropertyMapping("Comments")]
    public string Comments
    {
      get
      {
        return BusinessObject.Comments;
      }

      set
      {
        if (BusinessObject.Comments == value)
        {
          return;
        }

        BusinessObject.Comments = value;
        InvokeUIPropertyChanged(nameof(Comments));
      }
    }

    #endregion
  }

  /// <summary>
  /// Represents the user's choice of how a payment schedule is created.
  /// </summary>
  public class SchedulePaymentChoice
  {
    /// <summary>
    /// Gets or sets the selected type of the payment schedule creation.
    /// </summary>
    public API.Enums.PaymentScheduleCreationType SelectedType { get; set; }
  }

  /// <summary>
  /// Represents the deposit schedule UI representation for managing deposit and balance due dates, amounts, and percentages.
  /// Provides two-way binding between deposit amount and percentage fields.
  /// 
  /// Uses percentages in the range 0-100.
  /// </summary>
  public class UIDepositSchedule : UIObject<DepositScheduleData>
  {
    private readonly DepositPercentageSelectionState _percentageSelectionState = new DepositPercentageSelectionState();

    #region Constants

    public const string DepositDescription = "Deposit";
    public const string BalanceDescription = "Balance";

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="UIDepositSchedule"/> class.
    /// </summary>
    /// <param name="data">The deposit schedule data to wrap.</param>
    public UIDepositSchedule(DepositScheduleData data)
      : base(data)
    {
    }

    #endregion

    #region Validation

    /// <inheritdoc/>
    protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(
      System.Collections.Generic.List<IUIValidationResult> results,
      string wrappedPropertyName)
    {
      var validationResults = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();

      // Validate deposit due date is before balance due date
      if (this.ExtendUIValidationResultsShouldValidateProperty(wrappedPropertyName, nameof(DepositDueDate)))
      {
        // Only the calendar date is compared, so two dates on the same day with different times
        // still count as not before and raise the error. The check is skipped when either date is
        // unset.
        if (this.DepositDueDate.HasValue && this.BalanceDueDate.HasValue &&
            this.DepositDueDate.Value.Date >= this.BalanceDueDate.Value.Date)
        {
          validationResults.Add(
            new UIValidationResult(this, nameof(DepositDueDate), Severity.Error, UIValidationCode.PaymentScheduleDepositDueDateMustBeBeforeBalanceDueDate, null, UIViewType.SchedulePayments));
        }
      }

      // Validate balance due date is required when needed
      if (this.ExtendUIValidationResultsShouldValidateProperty(wrappedPropertyName, nameof(BalanceDueDate)))
      {
        // Required only for terms other than DueOnReceipt and Unknown. For those two types, an
        // empty balance due date passes.
        if (this.IsBalanceDueDateRequired && !this.BalanceDueDate.HasValue)
        {
          validationResults.Add(
            new UIValidationResult(this, nameof(BalanceDueDate), Severity.Error, UIValidationCode.PaymentScheduleBalanceDueDateRequired, null, UIViewType.SchedulePayments));
        }
      }

      // Validate minimum amounts for deposit and balance
      if (this.ExtendUIValidationResultsShouldValidateProperty(wrappedPropertyName, nameof(DepositPercentage)) ||
          this.ExtendUIValidationResultsShouldValidateProperty(wrappedPropertyName, nameof(DepositAmount)) ||
          this.ExtendUIValidationResultsShouldValidateProperty(wrappedPropertyName, nameof(BalanceAmount)))
      {
        // Minimum-amount checks apply only when there is something to split. With a zero total,
        // both deposit and balance would be 0 and would otherwise always fail.
        if (this.InvoiceTotal > 0)
        {
          if (this.DepositAmount < MinimumDepositAmount)
          {
            this.AddMinimumAmountValidation(validationResults, UIValidationCode.PaymentScheduleDepositAmountTooSmall);
          }

          // The balance uses the same 0.01 floor as the deposit, so a 100 percent deposit is
          // rejected as leaving no balance.
          if (this.BalanceAmount < MinimumDepositAmount)
          {
            this.AddMinimumAmountValidation(validationResults, UIValidationCode.PaymentScheduleBalanceAmountTooSmall);
          }
        }
      }

      return validationResults;
    }

    #endregion

    #region UI Properties

    /// <summary>
    /// Gets or sets the invoice total amount.
    /// </summary>
    public decimal InvoiceTotal
    {
      get
      {
        return this.BusinessObject.InvoiceTotal;
      }

      set
      {
        if (this.BusinessObject.InvoiceTotal == value)
        {
          return;
        }

        // Every percentage and preset value depends on the total, so all of them are re-notified
        // even though the deposit amount itself is unchanged.
        this.BusinessObject.InvoiceTotal = value;
        this.InvokeBindingPropertyChanged(nameof(InvoiceTotal));
        this.OnPropertyChanged(nameof(BalanceAmount));
        this.OnPropertyChanged(nameof(InvoiceTotalDisplay));
        this.OnPropertyChanged(nameof(DepositPercentage));
        this.OnPropertyChanged(nameof(RemainingPercentage));
        this.OnPropertyChanged(nameof(DepositPercentageDisplay));
        this.OnPropertyChanged(nameof(RemainingPercentageDisplay));
        this.OnPropertyChanged(nameof(SelectedPreset));
      }
    }

    /// <summary>
    /// Gets or sets the invoice occurred date.
    /// </summary>
    public DateTime InvoiceOccurredDate
    {
      get
      {
        return this.BusinessObject.InvoiceOccurredDate;
      }

      set
      {
        if (this.BusinessObject.InvoiceOccurredDate == value)
        {
          return;
        }

        this.BusinessObject.InvoiceOccurredDate = value;
        this.InvokeBindingPropertyChanged(nameof(InvoiceOccurredDate));
      }
    }

    /// <summary>
    /// Gets or sets the deposit amount.
    /// </summary>
    [BusinessEntityPropertyMapping("DepositAmount")]
    public decimal DepositAmount
    {
      get
      {
        return this.BusinessObject.DepositAmount;
      }

      set
      {
        // Constrain to valid range
        var minDeposit = Math.Max(0, this.InvoiceTotal);
        var constrainedValue = Math.Max(0, Math.Min(minDeposit, value));

        if (this.BusinessObject.DepositAmount == constrainedValue)
        {
          return;
        }

        this.BusinessObject.DepositAmount = constrainedValue;
        // A chosen preset or typed percentage that no longer matches the new amount is dropped, so
        // the percentage is derived from the amount again. A custom entry with no typed
        // percentage already follows the amount and is kept.
        if (this.DepositPercentage != this.GetDepositPercentageFromAmount())
        {
          this._percentageSelectionState.UseAutomatic();
        }
        this.InvokeBindingPropertyChanged(nameof(DepositAmount));
        // BalanceAmount has no setter and is derived from the total, so it must be re-notified
        // whenever the deposit changes.
        this.OnPropertyChanged(nameof(BalanceAmount));
        this.InvokeBindingPropertyChanged(nameof(DepositPercentage));
      }
    }

    /// <summary>
    /// Gets the balance amount (calculated from invoice total and deposit amount).
    /// </summary>
    [DependsOn(new[] { "DepositAmount" })]
    public decimal BalanceAmount
    {
      get
      {
        return this.BusinessObject.InvoiceTotal - this.BusinessObject.DepositAmount;
      }
    }

    /// <summary>
    /// Gets the invoice total display string.
    /// </summary>
    [DependsOn(new[] { "InvoiceTotal" })]
    public string InvoiceTotalDisplay
    {
      get
      {
        // "C" formats using the current thread culture's currency symbol and decimals.
        return this.InvoiceTotal.ToString("C");
      }
    }

    /// <summary>
    /// Gets or sets the deposit percentage (0-100).
    /// Bidirectional: changing this updates DepositAmount, changing DepositAmount updates this.
    /// </summary>
    [BusinessEntityPropertyMapping(typeof(DepositScheduleData), "DepositAmount", true)]
    public decimal DepositPercentage
    {
      get
      {
        return this._percentageSelectionState.ResolvePercentage(this.GetDepositPercentageFromAmount);
      }

      set
      {
        // Constrain to 0-100 range
        var constrainedValue = Math.Max(0, Math.Min(100, value));
        // The edited value is recorded before the amount is changed, so the DepositAmount setter's
        // DepositPercentage notification reports the typed value rather than one recomputed from
        // the amount.
        this._percentageSelectionState.UseEdited(constrainedValue);
        // Worked example: 15 percent of an invoice total of 200.00 gives a deposit of 30.00. The
        // amount setter then clamps the result to between 0 and the total.
        var newAmount = this.InvoiceTotal * constrainedValue / 100;

        this.InvokeBindingPropertyChanged(nameof(DepositPercentage));

        if (this.DepositAmount != newAmount)
        {
          this.DepositAmount = newAmount;
        }
      }
    }

    /// <summary>
    /// Gets the remaining percentage (100 - DepositPercentage).
    /// </summary>
    [DependsOn(new[] { "DepositPercentage" })]
    public decimal RemainingPercentage
    {
      get
      {
        return 100 - this.DepositPercentage;
      }
    }

    /// <summary>
    /// Gets the deposit percentage display string (e.g. "10.0%").
    /// </summary>
    [DependsOn(new[] { "DepositPercentage" })]
    public string DepositPercentageDisplay
    {
      get
      {
        return $"{this.DepositPercentage:0.0}%";
      }
    }

    /// <summary>
    /// Gets the remaining percentage display string (e.g. "90.0%").
    /// Updates automatically when DepositPercentage changes due to dependency chain.
    /// </summary>
    [DependsOn(new[] { "RemainingPercentage" })]
    public string RemainingPercentageDisplay
    {
      get
      {
        return $"{this.RemainingPercentage:0.0}%";
      }
    }

    /// <summary>
    /// Gets or sets the deposit due date.
    /// </summary>
    [BusinessEntityPropertyMapping("DepositDueDate")]
    public DateTime? DepositDueDate
    {
      get
      {
        return this.BusinessObject.DepositDueDate;
      }

      set
      {
        if (this.BusinessObject.DepositDueDate == value)
        {
          return;
        }

        this.BusinessObject.DepositDueDate = value;
        this.InvokeBindingPropertyChanged(nameof(DepositDueDate));
        this.OnPropertyChanged(nameof(DepositDueDateDisplay));
      }
    }

    /// <summary>
    /// Gets or sets the balance due date.
    /// </summary>
    [BusinessEntityPropertyMapping("BalanceDueDate")]
    public DateTime? BalanceDueDate
    {
      get
      {
        return this.BusinessObject.BalanceDueDate;
      }

      set
      {
        if (this.BusinessObject.BalanceDueDate == value)
        {
          return;
        }

        this.BusinessObject.BalanceDueDate = value;
        this.InvokeBindingPropertyChanged(nameof(BalanceDueDate));
        this.OnPropertyChanged(nameof(BalanceDueDateDisplay));
      }
    }

    /// <summary>
    /// Gets or sets the terms payment type that determines balance due date requirements.
    /// </summary>
    [BusinessEntityPropertyMapping("TermsPaymentType")]
    public TermsPaymentType TermsPaymentType
    {
      get
      {
        return this.BusinessObject.TermsPaymentType;
      }

      set
      {
        if (this.BusinessObject.TermsPaymentType == value)
        {
          return;
        }

        this.BusinessObject.TermsPaymentType = value;
        this.InvokeBindingPropertyChanged(nameof(TermsPaymentType));
        this.OnPropertyChanged(nameof(IsBalanceDueDateRequired));
        // Update the label display when requirement status changes
        this.OnPropertyChanged(nameof(BalanceDueDateLabelText));
      }
    }

    /// <summary>
    /// Gets a value indicating whether the balance due date is required based on terms payment type.
    /// Balance due date must not be null when this is true.
    /// </summary>
    [DependsOn(new[] { "TermsPaymentType" })]
    public bool IsBalanceDueDateRequired
    {
      get
      {
        // Unknown is treated like DueOnReceipt, so a schedule without known terms never demands a
        // balance due date.
        return this.TermsPaymentType != TermsPaymentType.DueOnReceipt &&
               this.TermsPaymentType != TermsPaymentType.Unknown;
      }
    }

    /// <summary>
    /// Gets the deposit due date display string.
    /// </summary>
    public string DepositDueDateDisplay
    {
      get
      {
        // Dates use a fixed dd/MM/yy pattern, not the current culture's short date format.
        return this.DepositDueDate.HasValue ? $"Due: {this.DepositDueDate.Value:dd/MM/yy}" : "Due:";
      }
    }

    /// <summary>
    /// Gets the balance due date display string.
    /// </summary>
    public string BalanceDueDateDisplay
    {
      get
      {
        return this.BalanceDueDate.HasValue ? $"Due: {this.BalanceDueDate.Value:dd/MM/yy}" : "Due:";
      }
    }

    /// <summary>
    /// Gets the balance due date label text (marked as required when a balance due date is needed).
    /// </summary>
    public string BalanceDueDateLabelText
    {
      get
      {
        return this.IsBalanceDueDateRequired ? "Balance due*" : "Balance due";
      }
    }

    /// <summary>
    /// Gets or sets the selected preset percentage, or null if a manual percentage is entered.
    /// </summary>
    [DependsOn(new[] { "DepositPercentage" })]
    public int? SelectedPreset
    {
      get
      {
        return this._percentageSelectionState.ResolveSelectedPreset(this.MatchPresetPercentFromAmount);
      }

      // Null returns to amount-driven mode, and zero or a negative value (the -1 sentinel)
      // switches to custom entry. Neither case changes the amount, so only the percentage is
      // re-notified.
      set
      {
        if (value == null)
        {
          this._percentageSelectionState.UseAutomatic();
          this.InvokeBindingPropertyChanged(nameof(DepositPercentage));
          return;
        }

        if (value.Value <= 0)
        {
          this._percentageSelectionState.UseCustom();
          this.InvokeBindingPropertyChanged(nameof(DepositPercentage));
          return;
        }

        // The mode is set before DepositAmount is assigned, so the change notifications raised by
        // the amount setter already read the preset percentage. For example, a 20 preset on a
        // 250.00 total sets the deposit to 50.00.
        this._percentageSelectionState.UsePreset(value.Value);
        var newAmount = this.InvoiceTotal * value.Value / 100;
        if (this.DepositAmount != newAmount)
        {
          this.DepositAmount = newAmount;
        }
        else
        {
          this.InvokeBindingPropertyChanged(nameof(DepositPercentage));
        }
      }
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Gets the deposit percentage based on the current invoice total and deposit amount.
    /// </summary>
    /// <returns>The deposit percentage.</returns>
    private decimal GetDepositPercentageFromAmount()
    {
      // A zero total reports 0 percent instead of dividing by zero.
      if (this.InvoiceTotal == 0)
      {
        return 0;
      }

      // Worked example: a deposit of 25.00 on a total of 200.00 gives 12.5.
      return this.DepositAmount * 100 / this.InvoiceTotal;
    }

    /// <summary>
    /// Matches the current deposit amount to a preset percentage.
    /// </summary>
    /// <returns>Matched preset percentage, or null if no preset matches.</returns>
    private int? MatchPresetPercentFromAmount()
    {
      // Only these presets are recognised. A match requires exact decimal equality, so a deposit
      // of 20.00 on 200.00 matches 10, while 20.01 matches nothing.
      int[] presetPercentages = { 10, 20, 30, 50 };

      foreach (var percent in presetPercentages)
      {
        if (this.InvoiceTotal * percent / 100 == this.DepositAmount)
        {
          return percent;
        }
      }

      return null;
    }

    /// <summary>
    /// Adds a minimum amount validation result to the list.
    /// </summary>
    /// <param name="results">The validation results list.</param>
    /// <param name="code">The UI validation code.</param>
    private void AddMinimumAmountValidation(System.Collections.Generic.List<IUIValidationResult> results, UIValidationCode code)
    {
      // Both minimum-amount errors are attached to DepositPercentage, so they show on the
      // percentage input, whichever side is too small. The minimum is passed as a message
      // argument.
      results.Add(new UIValidationResult(this, nameof(DepositPercentage), Severity.Error, code, new object[] { MinimumDepositAmount }, UIViewType.SchedulePayments));
    }

    #endregion

    #region Constants

    /// <summary>
    /// The minimum deposit/balance amount allowed.
    /// </summary>
    private const decimal MinimumDepositAmount = 0.01m;

    #endregion

    #region Differentiated State

    /// <summary>
    /// Tracks how the deposit percentage was chosen: derived from the amount, picked from a preset,
    /// or typed in. This lets the displayed percentage and preset stay as the user chose them
    /// instead of always being recomputed from the amount.
    /// </summary>
    private sealed class DepositPercentageSelectionState
    {
      private enum Mode
      {
        Automatic,
        Preset,
        Custom,
      }

      private Mode _mode = Mode.Automatic;
      private int? _selectedPresetPercent;
      private decimal? _editedPercentage;

      /// <summary>
      /// Resolution order: a preset or edited value wins only while its mode is active and the
      /// stored value is present. Otherwise the percentage is derived from the amount, so Preset or
      /// Custom mode with no stored value falls back to the amount-based figure.
      /// </summary>
      public decimal ResolvePercentage(Func<decimal> getAmountBasedPercentage)
      {
        switch (this._mode)
        {
          case Mode.Preset:
            if (this._selectedPresetPercent.HasValue)
            {
              return this._selectedPresetPercent.Value;
            }

            break;

          case Mode.Custom:
            if (this._editedPercentage.HasValue)
            {
              return this._editedPercentage.Value;
            }

            break;
        }

        return getAmountBasedPercentage();
      }

      /// <summary>
      /// Custom mode reports -1 rather than null. Null is reserved for Automatic mode with no
      /// preset match, which lets a bound selector tell "custom entry chosen" apart from "nothing
      /// matches".
      /// </summary>
      public int? ResolveSelectedPreset(Func<int?> matchPresetFromAmount)
      {
        switch (this._mode)
        {
          case Mode.Preset:
            return this._selectedPresetPercent;

          case Mode.Custom:
            return -1;

          default:
            return matchPresetFromAmount();
        }
      }

      public void UseAutomatic()
      {
        this._mode = Mode.Automatic;
        this._selectedPresetPercent = null;
        this._editedPercentage = null;
      }

      public void UsePreset(int percent)
      {
        this._mode = Mode.Preset;
        this._selectedPresetPercent = percent;
        this._editedPercentage = null;
      }

      /// <summary>
      /// Storing the typed percentage keeps it displayed exactly as entered. Reading it back from
      /// the rounded amount could drift; for example, 33.333 of 100.00 would give an amount of
      /// 33.333 and echo that back rather than a recomputed value.
      /// </summary>
      public void UseEdited(decimal percent)
      {
        this._mode = Mode.Custom;
        this._selectedPresetPercent = null;
        this._editedPercentage = percent;
      }

      /// <summary>
      /// Unlike UseEdited, no percentage is stored here. ResolvePercentage therefore keeps deriving
      /// the value from the amount until the user types a percentage.
      /// </summary>
      public void UseCustom()
      {
        this._mode = Mode.Custom;
        this._selectedPresetPercent = null;
        this._editedPercentage = null;
      }
    }

    #endregion
  }
}
