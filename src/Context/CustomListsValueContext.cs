using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    ///     Context class for custom lists
    /// </summary>
    public class CustomListsValueContext : UIContextContainer<ICustomListsValueContainer, ICustomListsValueContainerService>
    {
        /// <summary>
        ///     initialise context
        /// </summary>
        /// <param name="companyFile"></param>
        public CustomListsValueContext(IUICompanyFile companyFile) :
            base(
                companyFile
            )
        {
        }
    }
}
