/*
 * Pairs the category list container with its container service through the generic UI container
 * base. It adds nothing beyond passing the company file on.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class CategoryListContext : UIContextContainer<ICategoryListContainer, ICategoryListContainerService>, ICategoryListContext
    {
        public CategoryListContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
