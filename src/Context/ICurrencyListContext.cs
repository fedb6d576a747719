using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// The currency list screen's context: it loads and saves the currencies container.
    /// </summary>
    public interface ICurrencyListContext : IUIContainerBusinessContext<ICurrencyListContainer>
    {
    }
}
