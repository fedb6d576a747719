/*
 * Gives the print pay slips advanced filters container a context built from a company file. It
 * derives from the process-container base, not the business one, and only supplies a new empty
 * container.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class PrintPaySlipsAdvancedFiltersContext
        : UIContextProcessContainer<IPrintPaySlipsAdvancedFiltersContainer, IPrintPaySlipsAdvancedFiltersContainerService>
    {
        public PrintPaySlipsAdvancedFiltersContext(IUICompanyFile cf) : base(cf) {}

        protected override IPrintPaySlipsAdvancedFiltersContainer GetEmptyContainer()
        {
            return new PrintPaySlipsAdvancedFiltersContainer();
        }
    }
}
