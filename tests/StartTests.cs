/*
 * Tests that drive a company file through its UI model, the same way the start program does.
 * Start.Open builds a UIApplication over a StandInApplication and opens a file under a unique temp
 * path, and Start.SignIn also logs in as Administrator with the empty password. Each test then
 * asks the company file for contexts by UIViewType and checks sign-in, user creation, cache
 * loading, the main window caption and the view-to-context mapping. The longest test saves records
 * through other test classes' helpers and turns each screen into a string with Figures. It then
 * signs out and runs the same reading in a second AppDomain that reopens the path, so the two
 * string arrays must match.
 */
using System;
using System.IO;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.StandIn;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Application;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.CashTransactions;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Company;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.Users;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// Opens a new company file the way the start program does.
    /// </summary>
    internal static class Start
    {
        /// <summary>
        /// Each call gets its own file, named with the given name, a hyphen, a GUID in "N" format
        /// (32 hex digits, no dashes) and ".myox" under the temp folder. For example, "Clearwater"
        /// becomes "Clearwater-" plus 32 hex digits plus ".myox", so tests never share a file. The
        /// application comes back through the out parameter for callers that need it, such as the
        /// main window test.
        /// </summary>
        public static IUICompanyFile Open(string name, out UIApplication application)
        {
            application = new UIApplication(new StandInApplication(), null);
            var path = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N") + ".myox");
            return application.GetCompanyFile(new StandInConnection(path));
        }

        /// <summary>
        /// The login is asserted here, so a failed sign-in fails the test at once rather than in
        /// whatever the test does next.
        /// </summary>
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

            // A wrong password and an unknown user name both return false rather than throwing.
            // After them, the correct administrator login still succeeds.
            Assert.False(companyFile.Login("Administrator", "wrong"));
            Assert.False(companyFile.Login("Nobody", string.Empty));
            Assert.True(companyFile.Login("Administrator", string.Empty));
            Assert.Equal("Administrator", ((UIUser)companyFile.CurrentUser).UserName);
            // Company is still null straight after login; the final assertion shows that it is
            // filled in once the post-login container object has been fetched.
            Assert.Null(companyFile.Company);

            using (var postLogin = (PostLoginContext)companyFile.GetNewContext(UIViewType.PostLogin))
            {
                Assert.NotNull(postLogin.GetContainerObject());
            }

            // The expected prefix is the name passed to Open plus the hyphen that precedes the
            // GUID in the file name.
            Assert.StartsWith("Clearwater-", ((UICompany)companyFile.Company).CompanyName);
        }

        [Fact]
        public void ASecondUserIsMadeForAnOnlineIdentityAndSignsInWithItOrItsPassword()
        {
            var companyFile = Start.SignIn("SecondUser");
            var context = (UserLoginContext)companyFile.GetNewContext(UIViewType.UserLogin);
            // CreateNewUserForMydot returns the new user's name. The user is tied to the address
            // given here, which later serves as a password-free way to sign in.
            Assert.Equal("Sam", context.CreateNewUserForMydot("Sam", "secret", "sam@bayside.example"));
            // The administrator is logged out before the new user signs in. A fresh UserLogin
            // context is used for that sign-in.
            context.Logout();

            var login = (UserLoginContext)companyFile.GetNewContext(UIViewType.UserLogin);
            Assert.False(login.Login("Sam", "wrong"));
            Assert.True(login.Login("Sam", "secret"));
            Assert.Equal("Sam", ((UIUser)companyFile.CurrentUser).UserName);
            using (var postLogin = (PostLoginContext)companyFile.GetNewContext(UIViewType.PostLogin))
            {
                Assert.NotNull(postLogin.GetContainerObject());
                Assert.NotNull(postLogin.UserPreferences);
            }
            // Signing in by the identity address alone, with no password, resolves to the same
            // user, Sam.
            Assert.True(login.LoginAsMydotUsername("sam@bayside.example"));
            Assert.Equal("Sam", ((UIUser)companyFile.CurrentUser).UserName);
        }

        [Fact]
        public void ANewUserWithABlankOrTakenNameIsRefusedOnTheNameAndNotStored()
        {
            var companyFile = Start.SignIn("UserNames");
            var context = (UserLoginContext)companyFile.GetNewContext(UIViewType.UserLogin);
            // A name of only whitespace is refused with a HuxleyApplicationException. Its Details
            // hold the field name, a space and the numeric RuleCode, here Required.
            var blank = Assert.Throws<HuxleyApplicationException>(() => context.CreateNewUserForMydot(" ", "secret", "blank@bayside.example"));
            Assert.Equal(new[] { "UserName " + (int)RuleCode.Required }, blank.Details);
            // "administrator" in lower case clashes with the existing "Administrator", so the name
            // check ignores case and reports NotUnique.
            var taken = Assert.Throws<HuxleyApplicationException>(() => context.CreateNewUserForMydot("administrator", "secret", "admin@bayside.example"));
            Assert.Equal(new[] { "UserName " + (int)RuleCode.NotUnique }, taken.Details);
            // A valid user is still created on the same context after the two refusals, so the
            // refusals leave the context usable.
            Assert.Equal("Ines", context.CreateNewUserForMydot("Ines", "pa55", "ines@bayside.example"));
            context.Logout();

            // Neither refused user was stored: no one signs in as them, and the administrator
            // still signs in with the empty password.
            var login = (UserLoginContext)companyFile.GetNewContext(UIViewType.UserLogin);
            Assert.False(login.Login(" ", "secret"));
            Assert.False(login.LoginAsMydotUsername("blank@bayside.example"));
            Assert.False(login.LoginAsMydotUsername("admin@bayside.example"));
            Assert.True(login.Login("Administrator", string.Empty));
            // Ines signs in with her own password, so the one accepted user was stored.
            Assert.True(login.Login("Ines", "pa55"));
        }

        [Fact]
        public void TheLoaderFillsTheCachesAfterSignInAndNoLoadThrowsOnceItHasEnded()
        {
            var companyFile = Start.SignIn("Loader");
            // The loader is given a factory for a CacheRefresh context rather than a context
            // itself, and Wait blocks until its run has finished.
            var loader = new CompanyFileLoader(companyFile);
            loader.Run(() => companyFile.GetNewContext(UIViewType.CacheRefresh)).Wait();
            // After the run, the account lookup is present in the cache and holds at least one
            // account.
            Assert.True(companyFile.TryGetLookupData<IAccountLookup>(out var accounts));
            Assert.NotEmpty(accounts);
            // The company file is signed out before the loader is disposed. The test then signs in
            // again and fetches the post-login container, which must not throw with the loader
            // ended.
            companyFile.Logout();
            loader.Dispose();

            Assert.True(companyFile.Login("Administrator", string.Empty));
            using (var postLogin = (PostLoginContext)companyFile.GetNewContext(UIViewType.PostLogin))
            {
                Assert.NotNull(postLogin.GetContainerObject());
            }
        }

        [Fact]
        public void MainWindowModelShowsTheOpenCompanyFile()
        {
            var companyFile = Start.Open("Bayside", out var application);
            Assert.True(companyFile.Login("Administrator", string.Empty));

            // The main window model is built from a Presenter over the signed-in file and the
            // application returned by Open.
            var mainWindow = new CSMDIParentViewModel(new Presenter(companyFile), application);

            Assert.Same(companyFile, mainWindow.CompanyFile);
            Assert.StartsWith("Bayside-", mainWindow.ApplicationCaption);
            // The caption is the company name followed by " - " and the product text.
            Assert.EndsWith(" - " + mainWindow.ProductText, mainWindow.ApplicationCaption);
        }

        [Fact]
        public void OpensEachViewThroughItsMappedContextAndRefusesAnUnmappedOne()
        {
            var companyFile = Start.SignIn("Views");

            // Each of these view types maps to its own context class, and asking for the view
            // builds a new context of that type.
            Assert.IsType<MdiParentContext>(companyFile.GetNewContext(UIViewType.MdiParentView));
            Assert.IsType<UserLoginContext>(companyFile.GetNewContext(UIViewType.UserLogin));
            Assert.IsType<CacheRefreshContext>(companyFile.GetNewContext(UIViewType.CacheRefresh));
            Assert.IsType<PostLoginContext>(companyFile.GetNewContext(UIViewType.PostLogin));
            Assert.IsType<CompanyDataAuditorContext>(companyFile.GetNewContext(UIViewType.CompanyDataAuditor));
            Assert.IsType<CompanyInfoContext>(companyFile.GetNewContext(UIViewType.CompanyInfo));
            Assert.IsType<OutlookSyncContext>(companyFile.GetNewContext(UIViewType.OutlookSync));

            // UIViewType.None has no mapped context, so asking for it throws HuxleyUIException.
            Assert.Throws<HuxleyUIException>(() => companyFile.GetNewContext(UIViewType.None));
        }

        [Fact]
        public void RecordsSavedThroughTheScreensComeBackWholeInANewProcessWithItsCacheFile()
        {
            var companyFile = Start.SignIn("Reopened");
            // SaveNewCard returns the customer's id, which the invoice is saved against and which
            // is later used to look up the card's UID.
            var customer = CardsTests.SaveNewCard(companyFile, CardType.Customer, c => c.CompanyName = "Harbour Traders");
            SalesTests.SaveInvoice(companyFile, customer, (100m, "GST"));
            PurchasesTests.SaveBill(companyFile, CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Coastal Supplies"), 50m);
            InventoryTests.Adjust(companyFile, InventoryTests.NewItem(companyFile, "100", "Widget"), 10m, 5m);
            JobsTests.JournalExpense(companyFile, JobsTests.NewJob(companyFile, "400", "Roof", false).Id, 300m);
            BankingTests.Enter(companyFile, true, BankingTests.AccountId(companyFile, "Cheque Account"), "Purchases", 150m, inclusiveTaxCode: "GST");
            PayRunTests.Employee(companyFile, "Nguyen", "nguyen@example.com");
            // Saver gets a superannuation category at 12 and is paid in a pay run, which leaves
            // the super liability that the pay-super screen settles below.
            PayRunTests.PayRun(companyFile, PayRunTests.Employee(companyFile, "Saver", "saver@example.com", new[] { PayRunTests.SuperCategory(companyFile, "Superannuation Guarantee", 12m) }), null);
            var paySuper = (UI.Model.Context.ARLive.PaySuperannuationContext)companyFile.GetNewContext(UIViewType.PaySuperannuation);
            paySuper.SetPresenter(new Presenter(companyFile));
            // The new container already lists what is owed. The payment is drawn on the cheque
            // account, all listed liabilities are paid, and an empty result from Save is expected.
            var owed = paySuper.GetNewContainerObject();
            owed.PaySuperannuationEvent.AccountId = BankingTests.AccountId(companyFile, "Cheque Account");
            Assert.Empty(PayRunTests.Save(paySuper, c => { c.PaySuperannuationEvent = owed.PaySuperannuationEvent; c.ToPay = owed.Liabilities.ToList(); }));
            // The customer's UID is read now so the expected figures can include it; it must come
            // back unchanged after the reopen.
            var uid = ((CardContext)companyFile.GetNewContext(UIViewType.Card)).GetContainerObjectByType(CardType.Customer, customer).Card.UID;
            ((PostLoginContext)companyFile.GetNewContext(UIViewType.PostLogin)).GetContainerObject();

            // Invoice 100 + 10 GST, bill 50 + 5 GST to purchases; 10 widgets in; the journal moves 300 from the cheque account
            // to the job's purchases, the spend money 150 with GST 136.36 more to purchases, entered tax inclusive; 38 hours at
            // $30 less a 10% deduction and 20% tax; Saver is paid the same, net 798 and 12% super (136.80) from the cheque
            // account, the super as a batch awaiting authorisation.
            var figures = new[]
            {
                "CardList Coastal Supplies 55, Harbour Traders 110, Nguyen 0, Saver 0",
                "Card Customer " + uid,
                "ItemList 100 10",
                "Item bought True sold True inventoried True",
                "BalancesCustomer " + 110m.ToString("C2"),
                "BalancesSupplier " + 55m.ToString("C2"),
                "BalancesJob 300 -300",
                "JobBalances 400 0",
                "AccountList 28",
                "BalancesAccount cheque -1384.80 purchases 486.36",
                "SalesRegister 110",
                "PurchaseRegister 55",
                "SpendMoney 150.00 tax 13.64 inclusive True",
                "BankRegister -798.0, -1098.0, -1248.00, -1384.80",
                "ProcessPayroll 1140 114 228 798",
                "ManagePayments Awaiting authorisation",
            };
            // The screens are first read in this domain, against the records just saved and still
            // held in memory.
            Assert.Equal(figures, Figures(companyFile));
            // The second domain is only created after this sign-out, so it finds the cache file
            // already in place.
            companyFile.Logout();

            // A new application domain has statics of its own, as a new process has: it holds no records in memory, so it
            // reads the file, and the cache file written at sign-out.
            var process = AppDomain.CreateDomain("Reopened", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The path travels through SetData because the other domain shares no statics with
                // this one.
                process.SetData("Path", companyFile.Connection.LibraryPath);
                // DoCallBack runs OpenInThisProcess inside the new domain, and its results come
                // back only through GetData.
                process.DoCallBack(OpenInThisProcess);
                // Expected in order: signed in, cache file loaded, and nothing found stale.
                Assert.Equal(new[] { true, true, false }, (bool[])process.GetData("SignedInCacheLoadedAnythingStale"));
                Assert.Equal(figures, (string[])process.GetData("Figures"));
                Assert.True((bool)process.GetData("RenamedAccountLooksUpRenamed"));
            }
            finally
            {
                // Unloading in finally releases the domain even when an assertion above fails.
                AppDomain.Unload(process);
            }
        }

        /// <summary>
        /// Runs in the new application domain: opens the file, signs in, loads the cache file,
        /// asks what is stale and reads the screens.
        /// </summary>
        private static void OpenInThisProcess()
        {
            var process = AppDomain.CurrentDomain;
            // This is built the way Start.Open builds it, but over the path passed in rather than
            // a new one, so it opens the file the first domain wrote.
            var application = new UIApplication(new StandInApplication(), null);
            var companyFile = application.GetCompanyFile(new StandInConnection((string)process.GetData("Path")));
            var signedIn = companyFile.Login("Administrator", string.Empty);
            // The cache file is loaded after login, and the CacheRefresh container then reports
            // whether anything it held was stale.
            var cacheLoaded = companyFile.LoadCacheFile();
            var anythingStale = ((CacheRefreshContext)companyFile.GetNewContext(UIViewType.CacheRefresh)).GetContainerObject().AnythingWasStale;
            process.SetData("SignedInCacheLoadedAnythingStale", new[] { signedIn, cacheLoaded, anythingStale });
            // The figures read here must equal those read before sign-out in the first domain.
            process.SetData("Figures", Figures(companyFile));

            // An account renamed now is renamed in the account lookups the cache file held.
            using (var context = (AccountContext)companyFile.GetNewContext(UIViewType.Account))
            {
                // "1-1110" is the account identifier that Figures also treats as the cheque
                // account.
                var cheque = AccountsTests.Accounts(companyFile).Single(a => a.Identifier == "1-1110").Id;
                var account = AccountsTests.Facade(context, new UIAccount(context.GetContainerObject(cheque).Account), null);
                account.AccountName = "Operating Account";
                AccountsTests.Save<IAccountContainer>(context, c => ((AccountContainer)c).Account = account.BusinessObject);
            }
            // Only the Account set is refreshed, so the renamed account must reach the lookups
            // through this refresh.
            companyFile.RefreshCache(new[] { SetType.Account });
            companyFile.TryGetLookupData<IAccountLookup>(out var accounts);
            // The result is true only if some account lookup now carries the new name.
            process.SetData("RenamedAccountLooksUpRenamed", accounts.Any(a => a.AccountName == "Operating Account"));
        }

        /// <summary>
        /// What each screen shows of the records saved above.
        /// </summary>
        private static string[] Figures(IUICompanyFile companyFile)
        {
            // Each card is wrapped in UICardBalance to read its name and current balance; the
            // customer is then found by name.
            var cards = ((CardListContext)companyFile.GetNewContext(UIViewType.CardList)).GetContainerObject().Cards.Select(c => new UICardBalance(c)).ToList();
            var customer = cards.Single(c => c.CardName == "Harbour Traders").BusinessObject.Id;
            var card = ((CardContext)companyFile.GetNewContext(UIViewType.Card)).GetContainerObjectByType(CardType.Customer, customer).Card;
            // Single throws unless exactly one inventory item exists, so the figures assume the
            // one widget item saved above.
            var itemRow = new UIItemSummary(((ItemListContext)companyFile.GetNewContext(UIViewType.ItemList)).GetContainerObject().ItemList.Single());
            var item = InventoryTests.LoadItem(companyFile, itemRow.BusinessObject.Id);
            var job = ((JobListContext)companyFile.GetNewContext(UIViewType.JobList)).GetContainerObject().Jobs.Single();
            var jobSummary = ((BalancesJobContext)companyFile.GetNewContext(UIViewType.BalancesJob)).GetBalancesJobContainer(job.Id).JobSummary;
            var jobBalances = ((JobBalancesContext)companyFile.GetNewContext(UIViewType.JobBalances)).GetContainerObject(job.Id);
            var accounts = AccountsTests.Accounts(companyFile);
            // Balances are keyed by account identifier; Single throws if an AccountId has no
            // matching account, and ToDictionary throws on a repeated identifier.
            var balances = ((BalancesAccountContext)companyFile.GetNewContext(UIViewType.BalancesAccount)).GetBalancesAccountContainer(true).AccountBalances
                .ToDictionary(b => accounts.Single(a => a.Id == b.AccountId).Identifier, b => b.CurrentBalance.Value);
            var register = (BankRegisterContext)companyFile.GetNewContext(UIViewType.BankRegister);
            // The register's container is fetched first, then switched to the cheque account by
            // its id.
            register.GetContainerObject();
            // The running balances step down by each payment: -798.0, then -300 gives -1098.0,
            // -150 gives -1248.00, and -136.80 gives -1384.80.
            var bankRows = register.UpdateAccountContainerById(accounts.Single(a => a.Identifier == "1-1110").Id).AccountContainer.BankRegisterSummaries.Select(s => new UIBankRegisterSummary(s));
            var spend = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney);
            // Id 1 is the spend money entry saved above: 150 tax inclusive, so 13.64 tax and
            // 136.36 net. That net plus the 50 bill and the 300 journal makes purchases 486.36.
            var payment = new UICashPaymentEvent(spend.GetContainerObjectById(1).CashPaymentEvent);
            // The payment facade is given its context before its amount and tax total are read.
            payment.SetContext(spend);
            // Nguyen's row in the weekly pay run: 38 hours at 30 is 1140 gross, 10% deduction 114,
            // 20% tax 228, net 1140 - 114 - 228 = 798.
            var pay = ((ProcessPayrollContext)companyFile.GetNewContext(UIViewType.ProcessPayroll)).GetContainerObjectByFilter(PayRunTests.Weekly()).EmployeePayments.Single(p => p.CardId == cards.Single(c => c.CardName == "Nguyen").BusinessObject.Id);
            return new[]
            {
                "CardList " + string.Join(", ", cards.Select(c => c.CardName + " " + c.CurrentBalance)),
                "Card " + card.Type + " " + card.UID,
                "ItemList " + itemRow.ItemNumber + " " + itemRow.OnHand,
                "Item bought " + item.IsBought + " sold " + item.IsSold + " inventoried " + item.IsInventory,
                "BalancesCustomer " + new UIAgedAnalysis(((BalancesCustomerContext)companyFile.GetNewContext(UIViewType.BalancesCustomer)).GetBalancesCustomerContainer().AgedAnalyses.Single()).CurrentBalance,
                "BalancesSupplier " + new UIAgedAnalysis(((BalancesSupplierContext)companyFile.GetNewContext(UIViewType.BalancesSupplier)).GetBalancesSupplierContainer().AgedAnalyses.Single()).CurrentBalance,
                "BalancesJob " + jobSummary.CurrentBalanceCosts + " " + jobSummary.NetProfitLoss,
                "JobBalances " + jobBalances.Job.Identifier + " " + jobBalances.JobBalances.Sum(b => b.OpeningBalance),
                "AccountList " + accounts.Count,
                "BalancesAccount cheque " + balances["1-1110"] + " purchases " + balances["5-1000"],
                "SalesRegister " + new UISaleRegister(((SalesRegisterContext)companyFile.GetNewContext(UIViewType.SalesRegister)).GetAllSaleRegisterSummary(customer, null, null).SaleRegisterSummaries.Single()).BalanceDue,
                "PurchaseRegister " + ((PurchaseRegisterContext)companyFile.GetNewContext(UIViewType.PurchaseRegister)).GetAllPurchaseRegisterSummary(null, null, null).PurchaseRegisterSummaries.Single().BalanceDue,
                "SpendMoney " + payment.Amount.Value + " tax " + payment.TaxTotal + " inclusive " + payment.IsTaxInclusive,
                "BankRegister " + string.Join(", ", bankRows.Select(r => r.Balance)),
                "ProcessPayroll " + string.Join(" ", pay.GrossPay, pay.Deductions, pay.Tax, pay.NetPay),
                "ManagePayments " + ((UI.Model.Context.ARLive.ManagePaymentsContext)companyFile.GetNewContext(UIViewType.ManagePayments)).GetContainerObject().BatchPayments.Single().Status.DefaultMessage,
            };
        }

        /// <summary>
        /// Lets contexts that need a view presenter reach the same company file. ActiveCompanyFile
        /// is fixed at construction, and nothing in the class raises ActiveCompanyFileChanged.
        /// </summary>
        internal class Presenter : IUIViewPresenter
        {
            public Presenter(IUICompanyFile companyFile)
            {
                ActiveCompanyFile = companyFile;
            }

            public event EventHandler ActiveCompanyFileChanged;

            public IUICompanyFile ActiveCompanyFile { get; }

            /// <summary>
            /// The product profile is read from the company file on each access, not stored.
            /// </summary>
            public IUIProductProfile ProductProfile => ActiveCompanyFile.ProductProfile;

            /// <summary>
            /// A console has no animation to show: the handle does nothing.
            /// </summary>
            public IDisposable CreateWaitAnimation(string text) => new System.IO.MemoryStream();

            /// <summary>
            /// Contexts are built by the company file itself, so those made here match the ones the
            /// tests get directly.
            /// </summary>
            public IUIContext GetNewContext(UIViewType viewType)
            {
                return ActiveCompanyFile.GetNewContext(viewType);
            }
        }
    }
}
