/*
 * Gives the welcome screen a context built from the application and nothing more.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class WelcomeContext : UIContext, IWelcomeContext
    {
        public WelcomeContext(IUIApplication application)
            : base(application)
        { }
    }
}
