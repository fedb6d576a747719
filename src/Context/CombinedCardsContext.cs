/*
 * The combined-cards context adds nothing to the base business container beyond the blank
 * container type. Loading, change tracking and saving therefore follow the base
 * UIContextBusinessContainer behaviour for ICombinedCardsContainer and its service.
 */
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.Engines;
using VALNEVIK.Huxley.ApplicationServices.Container.Services;
using VALNEVIK.Huxley.ApplicationServices.Security;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.RF.CardRecords;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.Setup;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.API.Resources;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.ExtentConverter;
using VALNEVIK.Huxley.UI.Framework.Sorting;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Framework.ChangeTracking;
using VALNEVIK.Huxley.UI.Framework.Services;
using VALNEVIK.Huxley.UI.Model.Reporting;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Context class for UIContextBusinessContainer<ICombinedCardsContainer, ICombinedCardsContainerService>
    /// </summary>
    public class CombinedCardsContext : UIContextBusinessContainer<ICombinedCardsContainer, ICombinedCardsContainerService>
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CombinedCardsContext"/> class.
        /// </summary>
        /// <param name="companyFile">The current company file.</param>
        public CombinedCardsContext(API.Base.IUICompanyFile companyFile)
            : base(companyFile)
        { }
        #endregion

        #region Protected Method and Properties
        /// <summary>
        /// A new CombinedCardsContainer is created on each call, so blank containers never share
        /// state.
        /// </summary>
        protected override ICombinedCardsContainer GetEmptyContainer()
        {
            return new CombinedCardsContainer();
        }
        #endregion
    }
}
