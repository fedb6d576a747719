/*
 * Context for shipping methods. It overrides nothing but GetEmptyContainer, so fetching, saving
 * and processing all come from the UIContextBusinessContainer base.
 */
using VALNEVIK.Huxley.API.Const;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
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

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    ///     Context class for shipping method
    /// </summary>
    public class ShippingMethodContext : UIContextBusinessContainer<IShippingMethodContainer, IShippingMethodContainerService>
    {
        /// <summary>
        ///     initialise context
        /// </summary>
        /// <param name="companyFile"></param>
        public ShippingMethodContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }


        /// <summary>
        /// Gives the base class a new ShippingMethodContainer on each call. This is the only
        /// behaviour this context defines beyond its constructor.
        /// </summary>
        protected override IShippingMethodContainer GetEmptyContainer()
        {
            return new ShippingMethodContainer();
        }
    }
}
