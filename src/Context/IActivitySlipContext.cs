using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Loads, edits and saves one activity slip.
    /// </summary>
    public interface IActivitySlipContext : IUIContainerBusinessContext<IActivitySlipContainer>
    {
    }
}
