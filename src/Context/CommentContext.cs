/*
 * The comment context adds nothing to the base business container beyond the blank container type.
 * Loading and saving of ICommentContainer follow UIContextBusinessContainer through
 * ICommentContainerService.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.Engines;
using VALNEVIK.Huxley.ApplicationServices.Container.Services;
using VALNEVIK.Huxley.ApplicationServices.Security;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.Setup;
using VALNEVIK.Huxley.UI.API.Resources;
using VALNEVIK.Huxley.UI.Framework.ChangeTracking;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Framework.Validation.Engines;
using VALNEVIK.Huxley.Utilities.Search;
using VALNEVIK.Huxley.ApplicationServices.Container.DataSets;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.NBT;
using VALNEVIK.Huxley.UI.Framework.Services;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.NBTransactions;
using VALNEVIK.Huxley.UI.Model.Adapters.Reports;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Reporting;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Only a company-file constructor is provided here, unlike contexts that can also be built
    /// from another UI context.
    /// </summary>
    public class CommentContext : UIContextBusinessContainer<ICommentContainer, ICommentContainerService>
    {

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CommentContext"/> class.
        /// </summary>
        /// <param name="companyFile">The companyFile.</param>
        public CommentContext(API.Base.IUICompanyFile companyFile)
            : base(companyFile)
        { }
        #endregion

        #region Protected Method and Properties
        /// <summary>
        /// A new CommentContainer is created on each call, so blank containers never share state.
        /// </summary>
        protected override ICommentContainer GetEmptyContainer()
        {
            return new CommentContainer();
        }
        #endregion
    }
}
