/*
 * Caches one business container per context and loads it lazily from a container service. It
 * unpacks the returned composite object into the container and the company-wide data carried with
 * it. Loads go through InvokeContainerGet, which checks for a cached container before and inside a
 * lock, so concurrent getters lead to one service call; setters replace the container under the
 * same lock. After a load, preferences, company data, accounts, lookup and reference data are
 * pushed into the base context, and the company file's cache poll cycle is reset. An
 * identity-based state string is recorded at load so derived contexts can compare it when saving.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Decorators.Exceptions;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using ApplicationContainer = VALNEVIK.Huxley.ApplicationServices.Container;

namespace VALNEVIK.Huxley.UI.Model.Context.Base
{
    public class UIContextContainer<TContainerType, TContainerService> : UIContext,
        IUIContainerContext<TContainerType>
        where TContainerType : class, Huxley.API.Core.IObjectContainer
        where TContainerService : class, IObjectContainerService<TContainerType>
    {
        /// <summary>
        /// Null means nothing is cached, which is what makes the next getter call the service.
        /// </summary>
        private TContainerType _container;

        /// <summary>
        /// Serialises loads and replacements of _container.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Cleared before the lock is taken, so inside the lock it can only be true if another
        /// thread's load failed with a decorator abort while this one waited.
        /// </summary>
        private bool _decoratorAbort;
        /// <summary>
        /// Its message and inner exception are copied into the exception thrown to those waiting
        /// callers.
        /// </summary>
        private DecoratorAbortException _decoratorAbortException;


        public UIContextContainer(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        public UIContextContainer(IUIApplication application)
            : base(application)
        {
        }
        public UIContextContainer(IUIContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Calls the service only while nothing is cached. If the service returns null, null is
        /// returned and the next call tries again.
        /// </summary>
        public virtual TContainerType GetContainerObject()
        {
            if (_container == null)
            {
                var objectSetVersions = GetCacheState();

                InvokeContainerGet(() => ContainerService.GetCompositeObject(objectSetVersions));
            }

            return _container;
        }

        /// <summary>
        /// force skips both cached checks so a loaded container can be replaced; without it a
        /// second load does nothing.
        /// </summary>
        protected void InvokeContainerGet(Func<ICompositeObject<TContainerType>> getFunction, bool force = false)
        {
            // Cheap check outside the lock, repeated inside because another thread may have loaded
            // while this one waited.
            if (!force && _container != null)
            {
                return;
            }

            _decoratorAbort = false;

            lock (_lock)
            {
                if (!force && _container != null)
                {
                    return;
                }

                if (_decoratorAbort)
                {
                    throw new DecoratorAbortException(_decoratorAbortException.Message, _decoratorAbortException.InnerException);
                }

                ICompositeObject<TContainerType> compositeObj;
                try
                {
                    compositeObj = getFunction();
                }
                catch (DecoratorAbortException err)
                {
                    // a decorator may cause an abort during the callback, 
                    // thus we need to maintain a flag and rethrow the exception after the lock zone
                    _decoratorAbort = true;
                    _decoratorAbortException = err;
                    throw;
                }

                // A null composite leaves the container and OnLoadState as they were.
                if (compositeObj == null)
                {
                    return;
                }

                // Stored before the components are extracted, so OnLoadState is computed from the
                // new container.
                _container = compositeObj.ObjectContainer;

                ExtractCompositeComponents(compositeObj);
                OnLoadState = GetContainerStateOnLoad(_container);
            }
        }

        // this property only exists to set state of the container on load. set once and get only.
        protected string OnLoadState { get; set; }

        /// <summary>
        /// The callback runs while the lock is held, so a concurrent load cannot interleave with
        /// building and storing the new container. C# locks are reentrant, so the callback may call
        /// members that lock on the same thread.
        /// </summary>
        protected void InvokeContainerSet(Func<TContainerType> setFunction)
        {
            lock (_lock)
            {
                _container = setFunction();
            }
        }

        protected void InvokeContainerSet(TContainerType container)
        {
            lock (_lock)
            {
                _container = container;
            }
        }

        /// <summary>
        /// The defaults use the identity hash, so load and save states match while the same
        /// instance is held, however its contents were edited. A freshly built container usually
        /// gives a different string.
        /// </summary>
        protected virtual string GetContainerStateOnLoad(TContainerType container)
        {
            return $"State: {RuntimeHelpers.GetHashCode(container)}";
        }
        protected virtual string GetContainerStateOnSave(TContainerType container)
        {
            return $"State: {RuntimeHelpers.GetHashCode(container)}";
        }

        protected bool HasLoadedContainer()
        {
            return _container != null;
        }


        /// <summary>
        /// Does not take the lock or clear OnLoadState. With CannotReset the cached container is
        /// kept.
        /// </summary>
        public void ResetContainer()
        {
            if (ResetContainerStatus == ContextResetStatus.CannotReset)
            {
                return;
            }
            _container = null;
        }

        /// <summary>
        /// Set to CannotReset to make ResetContainer do nothing.
        /// </summary>
        public ContextResetStatus ResetContainerStatus { get; set; }


        /// <summary>
        /// Each piece that is present is injected into the base context; the three collections must
        /// also be non-empty. Lookup and reference data go in together with SetDetailsMap.
        /// </summary>
        private void ExtractCompositeComponents(ICompositeObject<TContainerType> compositeObject)
        {
            if (compositeObject == null)
            {
                return;
            }
            var reset = false;

            if (compositeObject.UserPreferences != null)
            {
                InjectUserPreferences(compositeObject.UserPreferences);
                reset = true;
            }

            if (compositeObject.Company != null)
            {
                InjectCompany(compositeObject.Company);
                reset = true;
            }

            if (compositeObject.CompanySettings != null)
            {
                InjectCompanySettings(compositeObject.CompanySettings);
                reset = true;
            }

            if (compositeObject.CompanyPreferences != null)
            {
                InjectCompanyPreferences(compositeObject.CompanyPreferences);
                reset = true;
            }

            if (compositeObject.AccountingProperties != null)
            {
                InjectAccountingProperties(compositeObject.AccountingProperties);
                reset = true;
            }

            if (compositeObject.DefaultAccounts != null && compositeObject.DefaultAccounts.Any())
            {
                InjectDefaultAccounts(compositeObject.DefaultAccounts);
                reset = true;
            }

            if (compositeObject.LookupData != null && compositeObject.LookupData.Any())
            {
                InjectLookupData(compositeObject.LookupData, compositeObject.SetDetailsMap);
                reset = true;
            }


            if (compositeObject.ReferenceData != null && compositeObject.ReferenceData.Any())
            {
                InjectReferenceData(compositeObject.ReferenceData, compositeObject.SetDetailsMap);
                reset = true;
            }

            // The reset happens only if something was injected; for example, a composite carrying
            // just the container and serialized data leaves the poll cycle alone.
            if (reset)
            {
                CompanyFile.ResetCachePollCycle();
            }

            //Handler for outsourcing extraction to inheriting contexts
            if (compositeObject.SerializedData != null)
            {
                // Runs whether or not anything above was injected.
                ExtractCustomSerializedObjects(compositeObject);
            }

        }

        /// <summary>
        /// The default ignores the serialized data.
        /// </summary>
        protected virtual void ExtractCustomSerializedObjects(ICompositeObject<TContainerType> compositeObject)
        {
            // do nothing
        }

        /// <summary>
        /// Resolved on every access. A null service throws ContainerServiceMissing here rather than
        /// a null reference at the call site.
        /// </summary>
        protected TContainerService ContainerService
        {
            get
            {
                var containerService = CreateService<TContainerService>(false);
                if (containerService == null)
                {
                    throw new HuxleyUIException(UIExceptionCode.ContainerServiceMissing);
                }
                return containerService;
            }
        }
    }
}
