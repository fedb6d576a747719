using System;
using System.Linq;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Context class for the LinkedAccounts container.
    /// <remarks>This class was generated from the context template.</remarks>
    /// </summary>
      public class LinkedAccountsContext : UIContextBusinessContainer<ILinkedAccountsContainer, ILinkedAccountsContainerService>, ILinkedAccountsContext
    {
        /// <summary>
        /// Constructor that initializes a new instance from type <see cref="T:LinkedAccountsContext" />.
        /// </summary>
        /// <param name="companyFile"></param>
        public LinkedAccountsContext(IUICompanyFile companyFile) : base(companyFile) {}

        /// <summary>
        /// Creates an instance of <see cref="T:LinkedAccountsContext" /> from a <see cref="T:IUIContext" />.
        /// </summary>
        /// <param name="context">The context from which to initialize this instance from</param>
        public LinkedAccountsContext(IUIContext context) : base(context) {}

        /// <summary>
        /// Gets a new instance of type <see cref="T:ILinkedAccountsContainer" /> that does not contain any state.
        /// </summary>
        /// <returns></returns>
        protected override ILinkedAccountsContainer GetEmptyContainer()
        {
            // The base class calls this when it needs a fresh container, so it returns a new
            // instance each time rather than one that is shared.
            return new LinkedAccountsContainer();
        }

        /// <summary>
        /// Gets a composite object from the <see cref="ILinkedAccountsContainer" /> object.
        /// </summary>
        /// <returns></returns>
        public ILinkedAccountsContainer GetLinkedAccountContainerObject()
        {
            // The service result is handed to InvokeContainerGet, and the loaded container is then
            // read back through GetContainerObject instead of being returned by this call.
            InvokeContainerGet(() => ContainerService.GetLinkedAccountContainerObject(GetCacheState()));
            var container = GetContainerObject();
            if (container != null) return container;

            // A missing container becomes a HuxleyUIException with ObjectIsNull, so callers never
            // receive null from this method.
            throw new Framework.Exception.HuxleyUIException(UIExceptionCode.ObjectIsNull);
        }
    }
}
