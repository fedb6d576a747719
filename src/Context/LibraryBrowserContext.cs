using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Base;
using VALNEVIK.Huxley.UI.Framework.Decorators;
using VALNEVIK.Huxley.UI.Framework.Decorators.Client;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// A library browser context built from the application rather than a company file; it declares
    /// no members, so ILibraryBrowserContext is met entirely by UIContext.
    /// </summary>
    public class LibraryBrowserContext : UIContext, ILibraryBrowserContext
    {
        public LibraryBrowserContext(IUIApplication application) : base(application) { }

    }
} //end namespace
