/*
 * A screen context that adds no members beyond those of IUIContext.
 */
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IWelcomeContext : IUIContext
    {
    }
}
