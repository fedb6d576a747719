using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Context of the company e-mail sending profile screen.
    /// </summary>
    public interface ICompanySendEmailProfileContext : IUIContainerBusinessContext<ICompanySendEmailProfileContainer>
    {
    }
}
