/*
 * Pairs the tax code list container with its service through the generic UI container base. It
 * adds nothing else.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class TaxCodeListContext : UIContextContainer<ITaxCodeListContainer, ITaxCodeListContainerService>
    {
        public TaxCodeListContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
