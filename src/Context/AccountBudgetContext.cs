/*
 * Two read-only queries fetch budget containers for a span from a start year and month to an end
 * year and month, one for the balance sheet and one for profit and loss. Each passes a lambda to
 * InvokeContainerGet that calls the container service with the current cache state, then reads the
 * result back through GetContainerObject. The context only forwards the four period values; any
 * range checking happens in the service. It overrides nothing, so creating and saving containers
 * follow the base UIContextContainer behaviour.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Reporting.API.DataObjects;
using VALNEVIK.Huxley.Reporting.API.DataObjects.V2;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using System.ServiceModel;
using System.Windows.Forms;
using VALNEVIK.Huxley.API.Utils.Security.Dialog;
using VALNEVIK.Huxley.Common.PersonalisedPreferences;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.ProfitAndLoss;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.Setup;
using VALNEVIK.Huxley.API.Services.Core.EncryptionKey;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Resources;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Sorting;
using VALNEVIK.Huxley.UI.Framework.ExtentConverter;
using VALNEVIK.Huxley.UI.Framework.ChangeTracking;
using VALNEVIK.Huxley.UI.Framework.Controls;
using VALNEVIK.Huxley.UI.Framework.Validation.Engines;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.Engines;
using VALNEVIK.Huxley.ApplicationServices.Container.Services;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.BusinessEvents;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class AccountBudgetContext : UIContextContainer<IAccountBudgetContainer, IAccountBudgetContainerService>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountBudgetContext"/> class.
        /// </summary>
        /// <param name="companyFile">The companyFile.</param>
        public AccountBudgetContext(API.Base.IUICompanyFile companyFile)
            : base(companyFile)
        {

        }
        #endregion

        #region Public Method and Properties

        /// <summary>
        /// The four period values go to the service unchanged, so a call such as (2023, 7, 2024, 6)
        /// asks for July of the first year through June of the next. The container is read back
        /// only after InvokeContainerGet has run, so these two calls must stay in this order.
        /// </summary>
        public IAccountBudgetContainer GetBalanceSheetContainer(int fromYear, int fromMonth, int toYear, int toMonth)
        {
            InvokeContainerGet(() => ContainerService.GetBalanceSheetContainer(GetCacheState(), fromYear, fromMonth, toYear, toMonth), false);
            return GetContainerObject();
        }

        /// <summary>
        /// This works the same way as the balance-sheet query but calls the profit-and-loss service
        /// method. GetCacheState is evaluated inside the lambda, so it is read when
        /// InvokeContainerGet runs the lambda, not when this method starts.
        /// </summary>
        public IAccountBudgetContainer GetProfitAndLossContainer(int fromYear, int fromMonth, int toYear, int toMonth)
        {
            InvokeContainerGet(() => ContainerService.GetProfitAndLossContainer(GetCacheState(), fromYear, fromMonth, toYear, toMonth), false);
            return GetContainerObject();
        }

        #endregion
    }
}
