using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// A context which executes actions that require the use of an CountInventoryContainer
    /// </summary>
    public class CountInventoryContext : UIContextBusinessContainer<ICountInventoryContainer, ICountInventoryContainerService>
    {
        /// <summary>
        /// No GetEmptyContainer override appears here, so any empty container comes from the base
        /// class.
        /// </summary>
        public CountInventoryContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        public CountInventoryContext(IUIContext context)
            : base(context)
        {
        }
    }
}
