/*
 * Two plain UI contexts are defined here without containers. One exposes the company file's
 * connection on each read. The other can be built from the application or from a company file, and
 * it asks the application for the company file that matches a given connection.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.Engines;
using VALNEVIK.Huxley.ApplicationServices.Container.Services;
using VALNEVIK.Huxley.ApplicationServices.Security;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.Setup;
using VALNEVIK.Huxley.UI.Framework.ChangeTracking;
using VALNEVIK.Huxley.UI.API.Resources;
using VALNEVIK.Huxley.UI.Framework.Validation.Engines;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class CompanyDataAuditorContext : Facades.Common.UIContext, ICompanyDataAuditorContext
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CompanyDataAuditorContext"/> class.
        /// </summary>
        /// <param name="companyFile">The companyFile.</param>
        public CompanyDataAuditorContext(API.Base.IUICompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// This is read through CompanyFile on every access, so it always reflects the company
        /// file's current connection.
        /// </summary>
        public IConnection Connection
        {
            get { return CompanyFile.Connection; }
        }
        #endregion
    }

    public class CompanyInfoContext : Facades.Common.UIContext, ICompanyInfoContext
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CompanyInfoContext"/> class.
        /// </summary>
        /// <param name="application">The current application.</param>
        public CompanyInfoContext(API.Base.IUIApplication application) : base(application)
        {
        }

        /// <summary>
        /// The company file is passed to the base constructor unchanged.
        /// </summary>
        public CompanyInfoContext(API.Base.IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        /// <summary>
        /// The lookup goes through Application, whichever constructor built this context.
        /// </summary>
        public API.Base.IUICompanyFile GetCompanyFile(IConnection connection)
        {
            return Application.GetCompanyFile(connection);
        }
        #endregion
    }
}
