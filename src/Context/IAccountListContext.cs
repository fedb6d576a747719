using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// The AccountList screen's context: it loads the list container.
    /// </summary>
    public interface IAccountListContext : IUIContainerContext<IAccountListContainer>
    {
    }
}
