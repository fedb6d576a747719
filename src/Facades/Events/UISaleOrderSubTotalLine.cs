/*
 * Shows a sale order subtotal line in the UI, with totals that include tax only when the parent
 * UISaleOrder is tax inclusive. OnBusinessObjectChanged caches the narrowed subtotal line. The
 * amount members compute from that cache on each read rather than storing results. Amount and
 * AmountForeign each combine the line's subtotal with the matching tax member. That tax member
 * returns null or zero when no parent is injected, when the parent is tax exclusive, or when no
 * subtotal line is cached.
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
using VALNEVIK.Huxley.UI.Model.BusinessCommands.Commands.JournalBased.Sale;
using VALNEVIK.Huxley.UI.Model.BusinessCommands.Commands.OrderBase;
using VALNEVIK.Huxley.UI.Model.Context;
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
using VALNEVIK.Huxley.CanaryAssemblies.REST.Consumer.Implementation.Entities.Projects;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Banking;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Projects;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Request.Customers;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Request.Extension.AccountBlockService;
using VALNEVIK.Huxley.Library.CompanyFileService.Application.Extensions;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
  public class UISaleOrderSubTotalLine : UISaleOrderLineBase, IUIObject<ISaleOrderSubTotalLine>, IUISubTotalLine
  {
    /// <summary>
    /// Read without a null check by Amount and AmountForeign, so those two need a sale order
    /// subtotal line to be wrapped first.
    /// </summary>
    private ISaleOrderSubTotalLine _subTotalLine;

    #region constructors

    public UISaleOrderSubTotalLine()
    {
    }

    public UISaleOrderSubTotalLine(ISaleOrderSubTotalLine saleOrderLine)
      : base(saleOrderLine)
    {
    }

    #endregion constructors

    protected override void OnBusinessObjectChanged()
    {
      base.OnBusinessObjectChanged();
      // Re-read after the inherited handling on each change, so the totals follow the current
      // line.
      _subTotalLine = BusinessObject;
    }

    #region Properties

    public new ISaleOrderSubTotalLine BusinessObject
    {
      get { return base.BusinessObject as ISaleOrderSubTotalLine; }
    }

    #endregion Properties

    #region functions

    public void InjectBusinessObject(ISaleOrderSubTotalLine businessObject)
    {
      base.InjectBusinessObject(businessObject);
    }

    #endregion functions

    public IUIAmount Amount
    {
      get
      {
        // A new summary amount is built on each read. For example, SubTotal 200 plus TaxSubTotal
        // 20 gives 220 when tax inclusive, and 200 when TaxAmount is null.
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
        // Example: SubTotalForeign 50 with TaxSubTotalForeign 5 gives 55 on a tax-inclusive parent
        // and 50 otherwise.
        return _subTotalLine.SubTotalForeign + TaxAmountForeign;
      }
    }

    public IUIAmount TaxAmount
    {
      get
      {
        // All three conditions must hold. A null result here is what tells Amount to leave the
        // subtotal untouched.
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
        // Zero in exactly the cases where TaxAmount is null, so the foreign and local totals
        // either both include tax or both leave it out.
        return ParentSale == null || !ParentSale.IsTaxInclusive || _subTotalLine == null
                 ? decimal.Zero
                 : _subTotalLine.TaxSubTotalForeign;
      }
    }
  }
}
