/*
 * Loads a multiple activity slip composite for one card over a date range through a
 * business-container context that is built from a company file. The loader takes the cache state,
 * asks the container service for the composite and then hands back the loaded container. An empty
 * container is a plain new instance with no rules injected.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.CardRegisterWork;
using VALNEVIK.Huxley.API.Entities.General;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Utilities;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.Library.API.PurchaseValidation;
using VALNEVIK.Huxley.Library.API.UnitsOfMeasurePurchase;
using VALNEVIK.Huxley.Payroll.Flexiblepay;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Decorators;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Framework.Utilities.Extensions;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.GeneralInformation;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll;
using VALNEVIK.Huxley.UI.Model.Facades.Work;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Extensions;
using System;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// A context which executes actions that require the use of an MultipleActivitySlipContainer
    /// </summary>
    public class MultipleActivitySlipContext : UIContextBusinessContainer<IMultipleActivitySlipContainer, IMultipleActivitySlipContainerService>, IMultipleActivitySlipContext
    {
        #region IUIContextBusinessCommand Implementation

        public MultipleActivitySlipContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        protected override IMultipleActivitySlipContainer GetEmptyContainer()
        {
            return new MultipleActivitySlipContainer();
        }

        /// <summary>
        /// An overload of the parameterless GetContainerObject. It fetches data first and then
        /// returns through that overload, so it does not call itself.
        /// </summary>
        public IMultipleActivitySlipContainer GetContainerObject(int cardId, DateTime dateFrom, DateTime dateTo)
        {
            // The cache state is taken once when the method is entered, before the delegate is
            // built. The lambda captures that value.
            var cacheState = GetCacheState();
            // The card id and both dates reach the service unchanged. The order of dateFrom and
            // dateTo is not checked here, so a reversed range is left to the service.
            InvokeContainerGet(() => ContainerService.GetCompositeOject(cacheState, cardId, dateFrom, dateTo));
            // Returns through the parameterless overload after the fetch has run.
            return GetContainerObject();
        }

        #endregion IUIContextBusinessCommand Implementation

    }
} //end namespace
