using VALNEVIK.Huxley.API.Base;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Addresses;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.Payments;
using VALNEVIK.Huxley.API.Entities.Payments.PaymentPlans;
using VALNEVIK.Huxley.API.Entities.SalesEvents;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Fundamentals.Extensions.Common;
using VALNEVIK.Huxley.Library.CompanyFileService.Application;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Extension;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.GLServices;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.IERDAServices;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Payments;

using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Decorators.SupportClasses;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.API.Badges;
using VALNEVIK.Huxley.UI.Model.BusinessCommands.Commands.JournalBased.Sale;
using VALNEVIK.Huxley.UI.Model.BusinessCommands.Commands.EventBase;
using VALNEVIK.Huxley.UI.Model.BusinessCommands.Commands.OrderBase;
using VALNEVIK.Huxley.UI.Model.Facades;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Model.BusinessCommands.Commands.EventBase.EnterSalesLines;
using VALNEVIK.Huxley.ApplicationServices.Container.Base;

using VALNEVIK.Huxley.Common;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
  /// <summary>
  /// Wraps a freight line of a sale order; the amount and tax handling come from
  /// UISaleOrderFinancialLine, and this class adds the reaction to a change of the customer's
  /// currency.
  /// </summary>
  public class UISaleOrderFreightLine : UISaleOrderFinancialLine, IUIObject<ISaleOrderFreightLine>
  {

    #region constructors //match to interface

    public UISaleOrderFreightLine()
    {
    }

    public UISaleOrderFreightLine(ISaleOrderFreightLine saleOrderLine)
      : base(saleOrderLine)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Hides the base property with the freight-line type. This is a direct cast, so it throws if
    /// the wrapped object is not an ISaleOrderFreightLine, unlike the header and subtotal wrappers
    /// which use "as" and return null.
    /// </summary>
    public new ISaleOrderFreightLine BusinessObject
    {
      get { return (ISaleOrderFreightLine)base.BusinessObject; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Typed overload so callers can only inject a freight line here; the base class does the
    /// actual wiring.
    /// </summary>
    public void InjectBusinessObject(ISaleOrderFreightLine businessObject)
    {
      base.InjectBusinessObject(businessObject);
    }

    /// <summary>
    /// This method is used to handle currency change in Freight line
    /// </summary>
    /// <param name="wasLocalCurrency">if true then the current card is local currency</param>
    /// <param name="isLocalCurrency">if true then the modified card is local currency</param>
    public void HandleCurrencyChange(bool wasLocalCurrency, bool isLocalCurrency)
    {
      //Change the amount of freight line when it is changed to Foreign from local currency ;CF1318612
      //Set the foreign amount to amount
      if (wasLocalCurrency && !isLocalCurrency)
      {
        // Local to foreign: the amount already entered is kept as the foreign figure, so freight
        // of 10 stays 10 in the new currency.
        AmountForeign = Amount;
      }

      //Change the amount of freight line when it is changed back to local currency from Foreign ;CF1318612
      //Set the amount to foreign amount.
      if (!wasLocalCurrency && isLocalCurrency)
      {
        // Read the foreign value before zeroing it. Zeroing first would make Amount end up as 0.
        var value = AmountForeign;
        // AmountForeign is cleared so a local sale keeps no leftover foreign figure.
        AmountForeign = 0;
        Amount = value;
      }

      //If it is foreign currency that is modified to some other foreign currency then calculate the local amount and tax amount ;CF1318612
      //This is necessary to display the fixed amounts in foreign currency and calculated amounts in local currency.
      //Eg. Freight was set to 10 AUD when the card was USD as Exchange Rate was 1.36; 
      //When the currency is changed to EUR fixed amount of 10AUD should be displayed along with amount in EUR 
      if (!wasLocalCurrency && !isLocalCurrency)
      {
        // Foreign to foreign: tax is recalculated first, then the local amount is rebuilt from the
        // fixed foreign amount using the new rate. Local to local matches no branch and leaves the
        // line unchanged.
        CalculateTaxAmount();
        //Calculate local amount as the amounts are plugged to AmountFOrieng fields when Transaction amounts are disabled
        CalculateLocalAmountFromForeignAmount();
      }
    }

    #endregion Methods

  }
}
