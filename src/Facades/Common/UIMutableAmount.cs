/*
 * Provides UI-side amount objects for display. UIMutableAmount wraps a mutable business amount and
 * passes Value reads and writes through to it. UISummaryAmount keeps its own values, turns a
 * foreign currency id into a UI currency through the context, and hands out projections of itself.
 * UIProjectedAmount wraps any UI amount with a substitute value, taking its currency, rate and
 * format from the wrapped amount. The two formatting classes cache the culture returned by
 * CultureHelper.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;
using UISummaryAmountBase =
  VALNEVIK.Huxley.UI.Model.Facades.Base.UIObject<VALNEVIK.Huxley.API.Core.IAmount>;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
  public class UIMutableAmount :
    UIAmount,
    IUIObject<IMutableAmount>,
    IUIMutableAmount
  {
    public UIMutableAmount(IMutableAmount amount) : base(amount)
    {
    }

    /// <summary>
    /// Setting Value writes straight into the wrapped business amount, so the change is visible to
    /// anything else holding that object.
    /// </summary>
    public decimal Value
    {
      get { return BusinessObject.Value; }
      set { BusinessObject.Value = value; }
    }

    public new IMutableAmount BusinessObject
    {
      // The "as" cast yields null when the stored object is not an IMutableAmount, and Value would
      // then fail on access.
      get { return base.BusinessObject as IMutableAmount; }
    }

    /// <summary>
    /// Hiding the base method narrows the accepted type, so only a mutable amount can be injected
    /// through this signature.
    /// </summary>
    public new void InjectBusinessObject(IMutableAmount businessObject)
    {
      base.InjectBusinessObject(businessObject);
    }
  }

  public class UIProjectedAmount : IUIAmount
  {
    private IUIAmount _amount;
    private decimal _newValue;
    private System.Globalization.CultureInfo _previousCultureInfo;

    public UIProjectedAmount(IUIAmount amount, decimal newValue)
    {
      _amount = amount;
      _newValue = newValue;
    }

    public VALNEVIK.Huxley.API.Entities.ICurrencyFormat LocalCurrencyFormat
    {
      get { return _amount.LocalCurrencyFormat; }
    }

    public IUICurrency ForeignCurrency
    {
      get { return _amount.ForeignCurrency; }
    }

    public decimal? CurrencyExchangeRate
    {
      get { return _amount.CurrencyExchangeRate; }
    }

    public decimal Value
    {
      get { return _newValue; }
    }
    /// <summary>
    /// Uses the wrapped amount's rate with the new value: a new value of 100 at rate 0.5 gives 50,
    /// and with no rate 100 is returned unchanged.
    /// </summary>
    public decimal ValueInLocalCurrency
    {
      get {
        if (this.CurrencyExchangeRate.HasValue) {
          decimal valueInLocalCurrency = _newValue * this.CurrencyExchangeRate.Value;
          return valueInLocalCurrency;
        }
        else {
          return _newValue;
        }
      }
    }

    /// <summary>
    /// Still reports the wrapped amount's foreign value, not the projected one.
    /// </summary>
    public decimal? ValueInForeignCurrency
    {
      get { return _amount.ValueInForeignCurrency; }
    }

    public bool IsValueForeign
    {
      get { return _amount.IsValueForeign; }
    }

    public string ToString(string format, IFormatProvider formatProvider)
    {
      // Caches the culture on first use; a null result is not kept, so the lookup runs again on
      // every call until it returns a culture. The formatProvider argument is not used.
      var cultureInfo = _previousCultureInfo ?? (_previousCultureInfo = CultureHelper.GetCultureInfo(this));
      if (cultureInfo == null) {
        return string.Empty;
      }
      else {
        return Value.ToString(format, cultureInfo);
      }
    }

    public int CompareTo(object obj)
    {
      // Any other type, null included, throws rather than comparing.
      var amount = obj as UIProjectedAmount;
      if (amount == null) {
        throw new ArgumentException("Object is not a UIProjectedAmount object");
      }

      // Sort by value.
      return Value.CompareTo(amount.Value);
    }
  }

  public class UISummaryAmount :
    UISummaryAmountBase,
    IUIMutableAmount,
    IUIAmountProjector
  {
    private IUICurrency _foreignCurrency;
    private int? _previousForeignId;
    private System.Globalization.CultureInfo _previousCultureInfo;
    private bool _previouslyProcessed;

    public UISummaryAmount()
    {
    }

    /// <summary>
    /// Passes a null context, so the currency lookup in the main constructor runs without one.
    /// </summary>
    public UISummaryAmount(IAmount amount) :
      this(
        null, amount.ForeignCurrencyId, amount.CurrencyExchangeRate,
        amount.Value, amount.ValueInLocalCurrency) { }

    /// <summary>
    /// Constructor that takes the individual values of an UI amount as arguments.
    /// </summary>
    /// <param name="context">Ui context</param>
    /// <param name="foreignCurrencyId">Foreign currency id. This will be null for a local amount</param>
    /// <param name="currencyExchangeRate">Conversion between local currency and foreign currency. Can be null for a local amount</param>
    /// <param name="value">The value of the amount in foreign currency</param>
    /// <param name="valueInLocalCurrency">The value of the amount in local currency.</param>
    public UISummaryAmount(IUIContext context, int? foreignCurrencyId,
      decimal? currencyExchangeRate, decimal value, decimal valueInLocalCurrency)
    {
      // Inject context manually - Mainly due to to lack of an efficient way in the constructor chain to
      // inject the context. #ui-architecture
      base.SetContext(context);
      // Runs after SetContext, so the context set just above is in place for this lookup.
      IUICurrency foreignCurrency = base.BuildUIObject<VALNEVIK.Huxley.API.Services.Entities.IIntCurrencyService, VALNEVIK.Huxley.API.Entities.ICurrency, VALNEVIK.Huxley.UI.Model.Facades.Currency.UICurrency>(foreignCurrencyId);
      this.SetInitialValues(foreignCurrency, currencyExchangeRate, value, valueInLocalCurrency);
    }

    /// <summary>
    /// A local amount: its value in local currency is the value itself.
    /// </summary>
    public UISummaryAmount(IUIContext context, int? foreignCurrencyId,
      decimal? currencyExchangeRate, decimal value)
      : this(context, foreignCurrencyId, currencyExchangeRate, value, value)
    {
    }

    public IUICurrency ForeignCurrency
    {
      get { return _foreignCurrency; }
      // Clearing the flag makes the next ToString resolve the culture again for the new currency.
      private set
      {
        _foreignCurrency = value;
        _previouslyProcessed = false;
      }
    }
    public decimal? CurrencyExchangeRate { get; set; }
    public decimal Value { get; set; }
    public decimal ValueInLocalCurrency { get; set; }

    public decimal? ValueInForeignCurrency
    {
      // Only a foreign amount reports a foreign value; a local amount gives null.
      get { return IsValueForeign ? Value : (decimal?)null; }
    }

    public void SetInitialValues(IUICurrency foreignCurrency, decimal? currencyExchangeRate, decimal value, decimal valueInLocalCurrency)
    {
      // Assigning through the property clears the culture cache; the remaining three are plain
      // auto-properties and leave the cache alone.
      this.ForeignCurrency = foreignCurrency;
      this.CurrencyExchangeRate = currencyExchangeRate;
      this.Value = value;
      this.ValueInLocalCurrency = valueInLocalCurrency;
    }


    public bool IsValueForeign
    {
      get { return ForeignCurrency != null; }
    }

    public VALNEVIK.Huxley.API.Entities.ICurrencyFormat LocalCurrencyFormat
    {
      get {
        // Null when there is no context or no company settings, as with the parameterless or
        // IAmount constructors.
        if (this.Context == null)
          return null;
        if (this.Context.CompanySettings == null)
          return null;
        return this.Context.CompanySettings.LocalCurrencyFormat;
      }
    }

    public override string ToString()
    {
      // Formats as currency ("C") with the cached culture.
      return this.ToString("C", null);
    }

    public int CompareTo(object obj)
    {
      var amount = obj as UISummaryAmount;
      if (amount == null) {
        throw new ArgumentException("Object is not a UISummaryAmount object");
      }

      // Sort by value.
      return Value.CompareTo(amount.Value);
    }

    public string ToString(string format, IFormatProvider formatProvider)
    {
      var cultureInfo = _previousCultureInfo;
      // Recomputes when nothing is cached yet, or when the currency's Id differs from the last one
      // seen. For example, after formatting with currency 5, an Id of 7 forces a new lookup.
      // Unlike UIProjectedAmount, a null culture is cached here too.
      if (!_previouslyProcessed ||
        (ForeignCurrency != null && _previousForeignId != ForeignCurrency.Id)) {
        cultureInfo = CultureHelper.GetCultureInfo(this);
        if (ForeignCurrency != null) {
          _previousForeignId = ForeignCurrency.Id;
        }
        _previousCultureInfo = cultureInfo;
        _previouslyProcessed = true;
      }
      if (cultureInfo == null) {
        return string.Empty;
      }
      else {
        return Value.ToString(format, cultureInfo);
      }
    }

    public IUIAmount GetProjectedAmount(decimal newValue)
    {
      // The projection keeps a reference to this object, so later changes to currency or rate show
      // through it, while its Value stays at newValue.
      return new UIProjectedAmount(this, newValue);
    }
  }
}
