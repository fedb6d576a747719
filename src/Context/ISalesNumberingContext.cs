using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Sales numbering context
    /// </summary>
    public interface ISalesNumberingContext : IUIContainerContext<ISalesNumberingContainer>
    {
    }
}
