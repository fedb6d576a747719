/*
 * Binds the currency list container to its service and can be built from either a company file or
 * an existing context. GetEmptyContainer gives the business-container base class a new
 * CurrencyListContainer as its empty object.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.UI.API.Base;


    public class CurrencyListContext : 
        Base.UIContextBusinessContainer<ICurrencyListContainer, ICurrencyListContainerService>,
        ICurrencyListContext
    {
        public CurrencyListContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public CurrencyListContext(IUIContext context) : base(context)
        {
        }

        protected override ICurrencyListContainer GetEmptyContainer()
        {
            return new CurrencyListContainer();
        }

    }
}
