// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// One category for the category screen.
    /// </summary>
    public class CategoryContainerService : AccountsContainerService<ICategoryContainer>, ICategoryContainerService
    {
        public CategoryContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public bool IsCategoryExists(int categoryId)
        {
            return Data.Get<ICategory>(SetType.CategorySet, categoryId) != null;
        }

        protected override ICategoryContainer Load(int? id)
        {
            return new CategoryContainer
            {
                Category = id.HasValue && id.Value != 0
                    ? Data.Get<ICategory>(SetType.CategorySet, id.Value)
                    : Record.Create<ICategory>(new Dictionary<string, object> { { nameof(ICategory.IsActive), true } }),
            };
        }

        protected override IEnumerable<object> RecordsOf(ICategoryContainer container)
        {
            yield return container.Category;
        }

        protected override void Save(ICategoryContainer container)
        {
            Data.Save(SetType.CategorySet, container.Category);
        }
    }
}
