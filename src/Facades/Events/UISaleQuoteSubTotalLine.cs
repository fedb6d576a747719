/*
 * Presents a sale quote subtotal line to the UI. The displayed totals are the subtotal plus tax
 * when the parent UISaleQuote is tax inclusive, and the bare subtotal otherwise. The narrowed
 * subtotal line is cached whenever the wrapped object changes, and every amount member reads from
 * that cache. Local figures are returned as newly built UISummaryAmount objects and foreign
 * figures as decimals. The local and foreign members apply the same parent and tax-inclusive test,
 * so the two totals agree.
 */
using VALNEVIK.Huxley.API.Base;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Addresses;
using VALNEVIK.Huxley.API.Entities.Bill;
using VALNEVIK.Huxley.API.Entities.Customers;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.Payments;
using VALNEVIK.Huxley.API.Entities.Payments.PaymentPlans;
using VALNEVIK.Huxley.API.Entities.ProjectInvoice;
using VALNEVIK.Huxley.API.Entities.SalesEvents;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.CanaryAssemblies.REST.Consumer.Implementation.Entities.Addresses;
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.Common;
using VALNEVIK.Huxley.Framework;
using VALNEVIK.Huxley.IAPI;
using VALNEVIK.Huxley.Library.CompanyFileService.Application;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Extension;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.GLServices;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.IERDAServices;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.ProjectInvoice;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Payments;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Badges;
using VALNEVIK.Huxley.UI.Decorators.SupportClasses;
using VALNEVIK.Huxley.UI.Model.BusinessCommands.Commands.EventBase;
using VALNEVIK.Huxley.UI.Model.BusinessCommands.Commands.EventBase.EnterSalesLines;
using VALNEVIK.Huxley.UI.Model.BusinessCommands.Commands.EventBase.Common;
using VALNEVIK.Huxley.UI.Model.BusinessCommands.Commands.OrderBase;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Extension;
using VALNEVIK.Huxley.UI.Model.Facades;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Forms;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Framework.Localization.Common;



using VALNEVIK.Huxley.ClassicAssemblies.Framework.DataExtract;
using VALNEVIK.Huxley.ApplicationServices.REST.Container.API;
using VALNEVIK.Huxley.UI.Model.BusinessCommands.Commands.ProjectBased.Sale;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Projects;
using VALNEVIK.Huxley.CanaryAssemblies.REST.Consumer.Implementation.Entities.Projects;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Extensions;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Request.Extension.AccountBlockService;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Banking;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Request.Customers;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
  public class UISaleQuoteSubTotalLine : UISaleQuoteLineBase, IUIObject<ISaleQuoteSubTotalLine>, IUISubTotalLine
  {
    /// <summary>
    /// Null before a business object is set, or when that object is not a quote subtotal line.
    /// Amount and AmountForeign dereference it without a check.
    /// </summary>
    private ISaleQuoteSubTotalLine _subTotalLine;

    #region constructors

    public UISaleQuoteSubTotalLine()
    {
    }

    public UISaleQuoteSubTotalLine(ISaleQuoteSubTotalLine saleQuoteLine)
      : base(saleQuoteLine)
    {
    }

    #endregion constructors

    protected override void OnBusinessObjectChanged()
    {
      base.OnBusinessObjectChanged();
      // Refreshed after the inherited handling, so the totals always read the current line.
      _subTotalLine = BusinessObject;
    }

    #region Properties

    public new ISaleQuoteSubTotalLine BusinessObject
    {
      get { return base.BusinessObject as ISaleQuoteSubTotalLine; }
    }

    #endregion Properties

    #region functions

    public void InjectBusinessObject(ISaleQuoteSubTotalLine businessObject)
    {
      base.InjectBusinessObject(businessObject);
    }

    #endregion functions

    public IUIAmount Amount
    {
      get
      {
        // Example: SubTotal 40 and TaxSubTotal 4 give 44 on a tax-inclusive quote. With no parent
        // or a tax-exclusive quote, the result is 40.
        var subTotal = this.BuildUIObject<IAmount, UISummaryAmount>(_subTotalLine.SubTotal);
        var taxSubTotal = TaxAmount;
        if (taxSubTotal != null)
        {
          subTotal.Value += taxSubTotal.Value;
        }
        return subTotal;
      }
    }

    public decimal AmountForeign
    {
      get
      {
        // Example: SubTotalForeign 30 with TaxSubTotalForeign 3 gives 33 when tax inclusive,
        // otherwise 30.
        return _subTotalLine.SubTotalForeign + TaxAmountForeign;
      }
    }

    public IUIAmount TaxAmount
    {
      get
      {
        // Null rather than a zero amount when the parent is missing or tax exclusive, or when no
        // subtotal line is cached. Amount checks for null before adding.
        if (ParentSale != null && ParentSale.IsTaxInclusive && _subTotalLine != null)
        {
          return this.BuildUIObject<IAmount, UISummaryAmount>(_subTotalLine.TaxSubTotal);
        }

        return null;
      }
    }

    /// <summary>
    /// Return the tax amount foreign.
    /// </summary>
    /// <value>
    /// The tax amount foreign.
    /// </value>
    public decimal TaxAmountForeign
    {
      get
      {
        // Mirrors TaxAmount's conditions, returning zero wherever that property returns null.
        return ParentSale == null || !ParentSale.IsTaxInclusive || _subTotalLine == null
                 ? decimal.Zero
                 : _subTotalLine.TaxSubTotalForeign;
      }
    }
  }
}
