using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Loads the list of activities.
    /// </summary>
    public interface IActivityListContext : IUIContainerContext<IActivityListContainer>
    {
    }
}
