using System;
using System.Collections;
using System.Linq;
using VALNEVIK.Huxley.StandIn;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Application;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.App
{
    /// <summary>
    /// Starts the UI model on the business-layer stand-in: opens the company file named on the command
    /// line, signs in, shows the main window model and opens each view named after the file.
    /// Usage: Huxley.exe FILE [--user NAME] [--password PASSWORD] [VIEW ...]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var arguments = args.ToList();
            var userName = TakeOption(arguments, "--user") ?? "Administrator";
            var password = TakeOption(arguments, "--password") ?? string.Empty;
            if (arguments.Count == 0)
            {
                Console.Error.WriteLine("Usage: Huxley.exe FILE [--user NAME] [--password PASSWORD] [VIEW ...]");
                return 2;
            }

            var application = new UIApplication(new StandInApplication(), null);
            var companyFile = application.GetCompanyFile(new StandInConnection(arguments[0]));
            // The program that opens a file tells it the locator port of this machine's server.
            ((UICompanyFile)companyFile).InjectServerLocatorPort(application.GetLocalServerLocatorPortNumber());
            if (!companyFile.Login(userName, password))
            {
                Console.Error.WriteLine("Sign-in refused for " + userName + ".");
                return 1;
            }

            // The caches fill and are then polled in the background, as after any sign-in.
            var loader = new CompanyFileLoader(companyFile);
            loader.Run(() => companyFile.GetNewContext(UIViewType.CacheRefresh));

            var presenter = new ConsoleViewPresenter(companyFile);
            var mainWindow = new CSMDIParentViewModel(presenter, application);
            Console.WriteLine("Main window: " + mainWindow.ApplicationCaption);
            Console.WriteLine("Company file: " + mainWindow.CompanyFileTypeDescription);

            var failed = false;
            foreach (var viewName in arguments.Skip(1))
            {
                try
                {
                    var viewType = (UIViewType)Enum.Parse(typeof(UIViewType), viewName);
                    using (var context = presenter.GetNewContext(viewType))
                    {
                        Console.WriteLine(viewName + ": " + context.GetType().Name);
                        var getContainer = context.GetType().GetMethod("GetContainerObject", Type.EmptyTypes);
                        var container = getContainer?.Invoke(context, null);
                        if (container != null)
                        {
                            Print(container);
                        }
                    }
                }
                catch (Exception exception)
                {
                    failed = true;
                    Console.Error.WriteLine(viewName + ": " + (exception.InnerException ?? exception).Message);
                }
            }

            companyFile.Logout();
            loader.Dispose();
            return failed ? 3 : 0;
        }

        private static string TakeOption(System.Collections.Generic.List<string> arguments, string name)
        {
            var index = arguments.IndexOf(name);
            if (index < 0 || index + 1 >= arguments.Count)
            {
                return null;
            }

            var value = arguments[index + 1];
            arguments.RemoveRange(index, 2);
            return value;
        }

        private static void Print(object container)
        {
            Console.WriteLine("  loaded " + string.Join(", ", container.GetType().GetInterfaces().Select(i => i.Name)));
            foreach (var property in container.GetType().GetInterfaces().SelectMany(i => i.GetProperties()).Where(p => p.GetIndexParameters().Length == 0))
            {
                var value = property.GetValue(container);
                var text = value is IEnumerable items && !(value is string) ? items.Cast<object>().Count() + " items" : Convert.ToString(value);
                Console.WriteLine("  " + property.Name + " = " + text);
            }
        }

        /// <summary>
        /// The window host the main window model reads: the one company file this program opened.
        /// </summary>
        private class ConsoleViewPresenter : IUIViewPresenter
        {
            public ConsoleViewPresenter(IUICompanyFile companyFile)
            {
                ActiveCompanyFile = companyFile;
            }

            public event EventHandler ActiveCompanyFileChanged;

            public IUICompanyFile ActiveCompanyFile { get; }

            public IUIProductProfile ProductProfile => ActiveCompanyFile.ProductProfile;

            /// <summary>
            /// A console has no animation to show: the handle does nothing.
            /// </summary>
            public IDisposable CreateWaitAnimation(string text) => new System.IO.MemoryStream();

            /// <summary>
            /// A screen of the application alone (its context takes no company file) opens through the application.
            /// </summary>
            public IUIContext GetNewContext(UIViewType viewType)
            {
                try
                {
                    return ActiveCompanyFile.GetNewContext(viewType);
                }
                catch (MissingMethodException)
                {
                    return ActiveCompanyFile.Application.GetNewContext(viewType);
                }
            }
        }
    }
}
