/*
 * Gives the UI access to a superannuation payment container service: it loads new or reversal
 * containers, processes a container with validation, and authorises the batch payment. After a
 * successful process call, the returned composite is kept in _resetComposite. The next
 * GetNewContainerObject loads that composite once, instead of asking the service, and then clears
 * it. BatchPayment is cached in _batchPayment; it is filled from the current container on first
 * read and replaced after processing and authorisation. All service and container access goes
 * through the inherited ContainerService, GetCacheState, InvokeContainerGet and GetContainerObject
 * members.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.MSuper;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Messaging.Localization.UI;
using VALNEVIK.Huxley.ServiceModel.DispatcherPlugin;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.API.Helpers;
using VALNEVIK.Huxley.UI.API.Infrastructure;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Base;
using VALNEVIK.Huxley.UI.Framework.DataProvider;
using VALNEVIK.Huxley.UI.Framework.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.Superannuation;
using VALNEVIK.Huxley.UI.Model.ObjectValueModels.Payroll.Superannuation;


namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public class PaySuperannuationContext : UIContextBusinessContainer<IPaySuperannuationContainer, IPaySuperannuationContainerService>,
        IPaySuperannuationContext
    {
        /// <summary>
        /// Composite from the last successful process call, or from the constructor;
        /// GetNewContainerObject consumes it once and then clears it.
        /// </summary>
        private ICompositeObject<IPaySuperannuationContainer> _resetComposite;
        /// <summary>
        /// Cached batch payment. It stays null until BatchPayment is first read or set by
        /// processing or authorisation.
        /// </summary>
        private ISuperBatchPayment _batchPayment;

        public PaySuperannuationContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        public PaySuperannuationContext(IUIContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Seeds the reset composite so the first GetNewContainerObject shows it rather than a
        /// fresh container from the service.
        /// </summary>
        public PaySuperannuationContext(IUICompanyFile companyFile, ICompositeObject<IPaySuperannuationContainer> resetComposite)
            : base(companyFile)
        {
            _resetComposite = resetComposite;
        }

        protected override IPaySuperannuationContainer GetEmptyContainer()
        {
            return new PaySuperannuationContainer();
        }

        public IJournalTransaction RecapJournalTransaction(IPaySuperannuationContainer container)
        {
            return ContainerService.RecapJournalTransaction(container);
        }

        public void AuthorisePayment()
        {
            // Reading BatchPayment first fills the cache from the container if it is still empty;
            // the service's returned batch then replaces the cached one.
            BatchPayment = ContainerService.AuthorisePayment(BatchPayment);
        }

        public void GetBatchValidationError(IGetBatchValidationContainer containerToFetchValidation)
        {
            ContainerService.GetSuperServiceBatchValidationError(containerToFetchValidation);
        }

        protected override bool ExecuteProcessContainerWithValidation(IPaySuperannuationContainer container, List<IValidationResult> validationResults)
        {
            // The wait animation runs with an empty message for the whole processing call and is
            // disposed even if processing throws.
            using (Presenter.CreateWaitAnimation(string.Empty))
            {
                return ProcessContainer(container, validationResults);
            }
        }

        private bool ProcessContainer(IPaySuperannuationContainer container, List<IValidationResult> validationResults)
        {
            var getCacheState = GetCacheState();
            var compositeObject = ContainerService.ProcessContainerWithReset(container, getCacheState, out var validationResults1);
            // Service validation results are appended only when the caller passed a list; with
            // null they are dropped.
            if (validationResults != null)
            {
                validationResults.AddRange(validationResults1);
            }
            // A null composite counts as failure and leaves both the cached batch payment and the
            // reset composite unchanged.
            var success = compositeObject != null;
            if (compositeObject != null)
            {
                BatchPayment = compositeObject.ObjectContainer.BatchPayment;
                // Kept so the next GetNewContainerObject reloads this processed composite instead
                // of fetching a new one.
                _resetComposite = compositeObject;
            }

            return success;
        }

        public IPaySuperannuationContainer GetReversalContainerObjectById(int id)
        {
            var getCacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(getCacheState, id), false);
            var containerObject = GetContainerObject();
            if (containerObject != null)
                return containerObject;
            // A null container after loading is reported as HuxleyUIException with
            // ObjectContainerWasNull, so callers never get null back.
            throw new HuxleyUIException(UIExceptionCode.ObjectContainerWasNull);
        }

        public ISuperBatchPayment BatchPayment
        {
            // Filled lazily from the current container on first read; later reads return the
            // cached value even after the container is reloaded, until processing or authorisation
            // replaces it.
            get { return _batchPayment ?? (_batchPayment = GetContainerObject().BatchPayment); }
            private set { _batchPayment = value; }
        }

        public bool IsFinanciallyEditable(IPaySuperannuationEvent businessObject)
        {
            throw new System.NotImplementedException();
        }

        public IPaySuperannuationContainer GetNewContainerObject()
        {
            // The reset composite is used once: it is loaded into the base and cleared, so the
            // following call asks the service for a new container.
            if (_resetComposite != null)
            {
                InvokeContainerGet(() => _resetComposite, false);
                _resetComposite = null;
            }
            else
            {
                var getCacheState = GetCacheState();
                InvokeContainerGet(() => ContainerService.GetCompositeObjectNewContainer(getCacheState), false);
            }
            var containerObject = GetContainerObject();
            if (containerObject != null) 
                return containerObject;
            throw new HuxleyUIException(UIExceptionCode.ObjectContainerWasNull);
        }
    }
}
