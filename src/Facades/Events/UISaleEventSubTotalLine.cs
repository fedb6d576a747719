/*
 * Presents a sale event subtotal line to the UI and adds the line's tax to its subtotal when the
 * parent sale is tax inclusive. The wrapped subtotal line is cached in OnBusinessObjectChanged,
 * and the amount members read that cache rather than the base property. Tax figures depend on the
 * parent UISaleEvent injected through the line base. Without that parent they fall back to null or
 * zero, and the totals show the bare subtotal. Local amounts come back as UISummaryAmount objects
 * built from the line's amounts, while foreign amounts are plain decimals.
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
using VALNEVIK.Huxley.UI.Model.BusinessCommands.Commands.JournalBased.Sale;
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




using VALNEVIK.Huxley.ApplicationServices.Container.Base;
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
  public class UISaleEventSubTotalLine : UISaleEventLineBase, IUIObject<ISaleEventSubTotalLine>, IUISubTotalLine
  {
    /// <summary>
    /// Null until a business object is set, and null if that object is not a sale event subtotal
    /// line. Amount and AmountForeign read it without a null check, so they need a subtotal line to
    /// be wrapped first.
    /// </summary>
    private ISaleEventSubTotalLine _subTotalLine;

    #region constructors

    public UISaleEventSubTotalLine()
    {
    }

    public UISaleEventSubTotalLine(ISaleEventSubTotalLine saleEventLine)
      : base(saleEventLine)
    {
    }

    #endregion constructors

    protected override void OnBusinessObjectChanged()
    {
      base.OnBusinessObjectChanged();
      // Re-read after the inherited handling so the amount properties see the newly wrapped
      // subtotal line.
      _subTotalLine = BusinessObject;
    }

    #region Properties

    public new ISaleEventSubTotalLine BusinessObject
    {
      get { return base.BusinessObject as ISaleEventSubTotalLine; }
    }

    #endregion Properties

    #region functions

    public void InjectBusinessObject(ISaleEventSubTotalLine businessObject)
    {
      base.InjectBusinessObject(businessObject);
    }

    #endregion functions

    public IUIAmount Amount
    {
      get
      {
        // Example: SubTotal 100 with TaxSubTotal 15 on a tax-inclusive parent gives 115. With a
        // tax-exclusive parent or no parent, TaxAmount is null and the result stays 100.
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
        // Applies the same parent and tax-inclusive test as the local amount. For instance,
        // SubTotalForeign 80 and TaxSubTotalForeign 12 give 92 when tax inclusive and 80
        // otherwise.
        return _subTotalLine.SubTotalForeign + TaxAmountForeign;
      }
    }

    public IUIAmount TaxAmount
    {
      get
      {
        // A null result, not a zero amount, is what tells Amount to skip adding tax.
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
        // Returns zero in exactly the cases where TaxAmount returns null, which keeps the foreign
        // total in step with the local one.
        return ParentSale == null || !ParentSale.IsTaxInclusive || _subTotalLine == null
                 ? decimal.Zero
                 : _subTotalLine.TaxSubTotalForeign;
      }
    }
  }
}
