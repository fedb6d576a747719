using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.Engines;
using VALNEVIK.Huxley.ApplicationServices.Container.Services;
using VALNEVIK.Huxley.ApplicationServices.Security;
using VALNEVIK.Huxley.ApplicationServices.Security.Domains;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.RF.ContactLogging;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.Setup;
using VALNEVIK.Huxley.UI.Model.Reporting;
using VALNEVIK.Huxley.UI.API.Resources;
using VALNEVIK.Huxley.UI.Framework.Reporting;
using VALNEVIK.Huxley.UI.Framework.Sorting;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.Utilities.Search;
using VALNEVIK.Huxley.UI.Framework.ChangeTracking;
using VALNEVIK.Huxley.UI.Framework.Controls;
using VALNEVIK.Huxley.UI.Framework.ExtentConverter;
using VALNEVIK.Huxley.UI.Framework.PreferenceState;
using VALNEVIK.Huxley.UI.Framework.Validation.Engines;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Support;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// UIContext For Contact Log
    /// </summary>
    public class ContactLogListContext : UIContextContainer<IContactLogListContainer, IContactLogListContainerService>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactLogListContext"/> class.
        /// </summary>
        /// <param name="cf">The CF.</param>
        public ContactLogListContext(API.Base.IUICompanyFile cf)
            : base(cf)
        {
        }

        #endregion
    }
}
