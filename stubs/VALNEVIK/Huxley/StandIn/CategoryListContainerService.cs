// Business-layer stand-in.
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The categories in identifier order, each as a summary row.
    /// </summary>
    public class CategoryListContainerService : AccountsContainerService<ICategoryListContainer>, ICategoryListContainerService
    {
        public CategoryListContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override ICategoryListContainer Load(int? id)
        {
            return new CategoryListContainer
            {
                Categories = Data.List<ICategory>(SetType.CategorySet).OrderBy(c => c.Identifier)
                    .Select(c => Record.Project<ICategorySummary>(c)).ToList(),
            };
        }
    }
}
