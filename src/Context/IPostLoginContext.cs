/*
 * A screen context that loads an IPostLoginContainer through the generic container context.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IPostLoginContext : IUIContainerContext<IPostLoginContainer>
    {
    }
}
