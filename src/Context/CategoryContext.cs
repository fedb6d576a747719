/*
 * The category context supplies an empty CategoryContainer to the base business container. It also
 * exposes an existence check by category id that goes straight to the service. It can be built
 * from a company file or from another UI context.
 */
using System.ServiceModel;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.Engines;
using VALNEVIK.Huxley.ApplicationServices.Container.Services;
using VALNEVIK.Huxley.ApplicationServices.Security;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.Setup;
using VALNEVIK.Huxley.UI.API.Resources;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Reporting;
using VALNEVIK.Huxley.UI.Framework.Sorting;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.Utilities.Search;
using VALNEVIK.Huxley.UI.Framework.ChangeTracking;
using VALNEVIK.Huxley.UI.Framework.Validation.Engines;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Reporting;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Core.Validation.Bound;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation.Bound.Constraints;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Category Context
    /// </summary>
    public class CategoryContext : UIContextBusinessContainer<ICategoryContainer, ICategoryContainerService>
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryContext"/> class.
        /// </summary>
        /// <param name="companyFile">The current company file.</param>
        public CategoryContext(API.Base.IUICompanyFile companyFile)
            : base(companyFile)
        { }

        /// <summary>
        /// The existing UI context is passed to the base constructor unchanged.
        /// </summary>
        public CategoryContext(API.Base.IUIContext context)
            : base(context)
        { }
        
        #endregion

        #region Protected Methods

        /// <summary>
        /// Gets the empty container.
        /// </summary>
        /// <returns></returns>
        protected override ICategoryContainer GetEmptyContainer()
        {
            // The base class uses this whenever it needs a blank container, and a new instance is
            // created on each call.
            return new CategoryContainer();
        }
        #endregion

        /// <summary>
        /// The id goes to the service unchanged, and the result does not depend on the held
        /// container.
        /// </summary>
        public bool isCategoryExists(int categoryId)
        {
            return ContainerService.IsCategoryExists(categoryId);
        }
    }
}
