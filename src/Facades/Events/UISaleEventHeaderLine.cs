/*
 * Wraps a header line of a sale event for the UI by narrowing the shared sale event line facade to
 * the header business type. The inherited line base supplies description handling, parent sale
 * access and the line type, which it reports as Header because this class name contains that word.
 * The header line comes in through the typed constructor or through the typed injector. Each time
 * the wrapped object changes, the base handler runs first and the typed header reference is then
 * refreshed from the narrowed BusinessObject property.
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
using VALNEVIK.Huxley.ApplicationServices.Container.Base;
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
using VALNEVIK.Huxley.Library.CompanyFileService.ProjectInvoice;
using VALNEVIK.Huxley.Services.ProjectInvoice;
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
  public class UISaleEventHeaderLine : UISaleEventLineBase, IUIObject<ISaleEventHeaderLine>
  {
    #region fields

    /// <summary>
    /// Typed copy of the wrapped object, refreshed in OnBusinessObjectChanged. Because the refresh
    /// uses an as cast, it is null whenever the wrapped object is not a sale event header line.
    /// </summary>
    private ISaleEventHeaderLine _headerLine;

    #endregion fields

    #region constructors

    /// <summary>
    /// Leaves the facade without a business object, so members that read BusinessObject, such as
    /// Description, need InjectBusinessObject to be called first.
    /// </summary>
    public UISaleEventHeaderLine()
    {
    }

    /// <summary>
    /// Hands the header line to the sale event line base, which also turns on
    /// SuppressUIPropertyChanged for facades built this way.
    /// </summary>
    public UISaleEventHeaderLine(ISaleEventHeaderLine saleEventLine)
      : base(saleEventLine)
    {
    }

    #endregion constructors

    protected override void OnBusinessObjectChanged()
    {
      base.OnBusinessObjectChanged();
      // Refreshes the cache from the narrowed property once the inherited handling has run.
      _headerLine = BusinessObject;
    }

    #region Properties

    /// <summary>
    /// Hides the base property with the header type. The as cast yields null rather than throwing
    /// when some other line kind is wrapped.
    /// </summary>
    public new ISaleEventHeaderLine BusinessObject
    {
      get { return base.BusinessObject as ISaleEventHeaderLine; }
    }

    #endregion Properties

    #region functions

    /// <summary>
    /// Typed entry point that accepts only header lines and leaves the actual work to the inherited
    /// injection.
    /// </summary>
    public void InjectBusinessObject(ISaleEventHeaderLine businessObject)
    {
      base.InjectBusinessObject(businessObject);
    }

    #endregion functions
  }
}
