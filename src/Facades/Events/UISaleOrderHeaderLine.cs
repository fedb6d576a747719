/*
 * Narrows the shared sale order line facade to a header line of a sale order. Because the class
 * name contains Header, the inherited LineType reports it as a header and IsDetail is false. The
 * header line arrives through the typed constructor or the typed injector. After every change of
 * the wrapped object, the override re-reads the narrowed BusinessObject into a cached field.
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
  public class UISaleOrderHeaderLine : UISaleOrderLineBase, IUIObject<ISaleOrderHeaderLine>
  {
    #region fields

    /// <summary>
    /// Holds the same object as BusinessObject, or null when the wrapped object is not a sale order
    /// header line.
    /// </summary>
    private ISaleOrderHeaderLine _headerLine;

    #endregion fields

    #region constructors

    /// <summary>
    /// Creates an empty facade. Members such as Description that read BusinessObject need a later
    /// InjectBusinessObject call.
    /// </summary>
    public UISaleOrderHeaderLine()
    {
    }

    /// <summary>
    /// Passes the header line straight to the sale order line base, which adds no setup of its own.
    /// </summary>
    public UISaleOrderHeaderLine(ISaleOrderHeaderLine saleOrderLine)
      : base(saleOrderLine)
    {
    }

    #endregion constructors

    protected override void OnBusinessObjectChanged()
    {
      base.OnBusinessObjectChanged();
      // Updated only after the base handling, so it follows the object the base now holds.
      _headerLine = BusinessObject;
    }
    
    #region Properties

    public new ISaleOrderHeaderLine BusinessObject
    {
      // The as cast returns null instead of throwing when some other line kind is wrapped.
      get { return base.BusinessObject as ISaleOrderHeaderLine; }
    }

    #endregion Properties

    #region functions

    public void InjectBusinessObject(ISaleOrderHeaderLine businessObject)
    {
      // Accepts only header lines at compile time and leaves the actual injection to the inherited
      // method.
      base.InjectBusinessObject(businessObject);
    }

    #endregion functions
  }
}
