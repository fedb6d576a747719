/*
 * Ties the set item prices list container to its service in a business-container context built
 * only from a company file. It adds no behaviour beyond supplying an empty container.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.CardRegisterWork;
using VALNEVIK.Huxley.API.Entities.General;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Services.CardRegisterWorkCatalogCommands;
using VALNEVIK.Huxley.ApplicationServices.Services.GeneralCommands;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.GeneralInformation;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// A context which executes actions that require the use of an ItemPricesListContainer
    /// </summary>
    public class SetItemPricesListContext : UIContextBusinessContainer<ISetItemPricesListContainer, ISetItemPricesListContainerService>
    {
        public SetItemPricesListContext(IUICompanyFile companyFile) : base(companyFile) { }

        protected override ISetItemPricesListContainer GetEmptyContainer()
        {
            // A new instance is made on every call. No business rules are injected here, unlike
            // the ESA payroll context.
            return new SetItemPricesListContainer();
        }
    }
}
