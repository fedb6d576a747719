using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// The CategoryList screen's context: it loads the list container.
    /// </summary>
    public interface ICategoryListContext : IUIContainerContext<ICategoryListContainer>
    {
    }
}
