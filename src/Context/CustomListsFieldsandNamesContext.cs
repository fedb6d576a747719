/*
 * Binds the process-container context base to the custom list fields and names container and its
 * service. Its only added behaviour is supplying a new concrete container whenever the base asks
 * for an empty one.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Context.Base;

    public class CustomListsFieldsandNamesContext : UIContextProcessContainer<ICustomListFieldsAndNamesContainer, ICustomListFieldsAndNamesContainerService>
    {
        public CustomListsFieldsandNamesContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        protected override ICustomListFieldsAndNamesContainer GetEmptyContainer()
        {
            return new CustomListFieldsAndNamesContainer();
        }
    }
}
