/*
 * Context for identifiers, built on the business-container base. The base obtains blank containers
 * through GetEmptyContainer, and GetIdentifierContainerObject asks the container service for the
 * identifier container. Unlike most sibling lookups, that service call takes no cache state and no
 * id. A null result is reported as HuxleyUIException with UIExceptionContainerNull, never
 * returned.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Containers.Interfaces;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Const;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Event;
using VALNEVIK.Huxley.UI.Model.Facades.EventResult;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Items;
using VALNEVIK.Huxley.UI.Model.Facades.Update;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Const;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.Model.Dto;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class IdentifierContext : UIContextBusinessContainer<IIdentifierContainer, IIdentifierContainerService>
    {
        public IdentifierContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// Lets the context be built from a parent context instead of a company file. Both
        /// constructors pass straight to the base constructor.
        /// </summary>
        public IdentifierContext(IUIContext context) : base(context)
        {
        }

        protected override IIdentifierContainer GetEmptyContainer()
        {
            return new IdentifierContainer();
        }
        
        public IIdentifierContainer GetIdentifierContainerObject()
        {
            // The lambda passes nothing to the service, so each call fetches the same kind of
            // container whatever the current cache state.
            InvokeContainerGet(() => ContainerService.GetIdentifierContainerObject());
            if (GetContainerObject() != null)
                return GetContainerObject();
            throw new HuxleyUIException(UIExceptionCode.UIExceptionContainerNull);
        }
    }
}
