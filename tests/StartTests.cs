using System;
using System.IO;
using VALNEVIK.Huxley.StandIn;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Application;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Company;
using VALNEVIK.Huxley.UI.Model.Facades.Users;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// Opens a new company file the way the start program does.
    /// </summary>
    internal static class Start
    {
        public static IUICompanyFile Open(string name, out UIApplication application)
        {
            application = new UIApplication(new StandInApplication(), null);
            var path = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N") + ".myox");
            return application.GetCompanyFile(new StandInConnection(path));
        }

        public static IUICompanyFile SignIn(string name)
        {
            var companyFile = Open(name, out _);
            Assert.True(companyFile.Login("Administrator", string.Empty));
            return companyFile;
        }
    }

    public class StartTests
    {
        [Fact]
        public void SignsInWithTheRightPasswordOnlyAndLoadsTheCompany()
        {
            var companyFile = Start.Open("Clearwater", out _);

            Assert.False(companyFile.Login("Administrator", "wrong"));
            Assert.False(companyFile.Login("Nobody", string.Empty));
            Assert.True(companyFile.Login("Administrator", string.Empty));
            Assert.Equal("Administrator", ((UIUser)companyFile.CurrentUser).UserName);
            Assert.Null(companyFile.Company);

            using (var postLogin = (PostLoginContext)companyFile.GetNewContext(UIViewType.PostLogin))
            {
                Assert.NotNull(postLogin.GetContainerObject());
            }

            Assert.StartsWith("Clearwater-", ((UICompany)companyFile.Company).CompanyName);
        }

        [Fact]
        public void MainWindowModelShowsTheOpenCompanyFile()
        {
            var companyFile = Start.Open("Bayside", out var application);
            Assert.True(companyFile.Login("Administrator", string.Empty));

            var mainWindow = new CSMDIParentViewModel(new Presenter(companyFile), application);

            Assert.Same(companyFile, mainWindow.CompanyFile);
            Assert.StartsWith("Bayside-", mainWindow.ApplicationCaption);
            Assert.EndsWith(" - " + mainWindow.ProductText, mainWindow.ApplicationCaption);
        }

        [Fact]
        public void OpensEachViewThroughItsMappedContextAndRefusesAnUnmappedOne()
        {
            var companyFile = Start.SignIn("Views");

            Assert.IsType<MdiParentContext>(companyFile.GetNewContext(UIViewType.MdiParentView));
            Assert.IsType<UserLoginContext>(companyFile.GetNewContext(UIViewType.UserLogin));
            Assert.IsType<CacheRefreshContext>(companyFile.GetNewContext(UIViewType.CacheRefresh));
            Assert.IsType<PostLoginContext>(companyFile.GetNewContext(UIViewType.PostLogin));

            Assert.Throws<HuxleyUIException>(() => companyFile.GetNewContext(UIViewType.None));
        }

        internal class Presenter : IUIViewPresenter
        {
            public Presenter(IUICompanyFile companyFile)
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

            public IUIContext GetNewContext(UIViewType viewType)
            {
                return ActiveCompanyFile.GetNewContext(viewType);
            }
        }
    }
}
