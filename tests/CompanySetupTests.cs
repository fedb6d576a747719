/*
 * Runs end-to-end checks of company-file screens: each test signs in to or opens a company file
 * through Start, asks it for a context by UIViewType, wraps business objects in UI facades bound
 * to that context, then asserts validation codes, derived values and what a fresh context reads
 * back. Saving always follows one order: load or create the container object, register a Fill
 * handler that writes the edited objects into the container, then call ProcessContainerObject.
 * Reading back uses a new context, so the assertions see stored values rather than the edited
 * objects. Each test passes Start its own distinct file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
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
using VALNEVIK.Huxley.UI.Model.Context.ARLive;
using VALNEVIK.Huxley.UI.Model.Facades;
using VALNEVIK.Huxley.UI.Model.Facades.ActivationAndConfirmation;
using VALNEVIK.Huxley.UI.Model.Facades.Authorisation;
using VALNEVIK.Huxley.UI.Model.Facades.Collaboration;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.InTray;
using VALNEVIK.Huxley.UI.Model.Facades.Setup;
using VALNEVIK.Huxley.UI.Model.Facades.ToDoList;
using VALNEVIK.Huxley.UI.Model.Facades.Users;
using VALNEVIK.Huxley.UI.Model.Facades.Users.UAC;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.EasySetupAssistant;
using VALNEVIK.Huxley.UI.Model.Facades.Library;
using Xunit;
using Record = VALNEVIK.Huxley.StandIn.Record;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// The class has no fields, so tests share nothing but the files Start hands them.
    /// </summary>
    public class CompanySetupTests
    {
        /// <summary>
        /// Binds a facade to a context and returns the same instance, so building, binding and use
        /// fit in one expression. Facades whose validation or derived values come from the company
        /// file, such as conversion dates or preferences, are joined before they are read.
        /// </summary>
        private static T Join<T>(T facade, IUIContext context) where T : IUIContextInjector
        {
            facade.SetContext(context);
            return facade;
        }

        /// <summary>
        /// Subscribes to SetContainerContents so that, when processing asks for the container, the
        /// handler writes the edits into it. The cast to T relies on the event carrying the
        /// context's own container type. Handlers are only ever added, so call this before
        /// ProcessContainerObject and expect a second Fill on the same context to run both
        /// handlers.
        /// </summary>
        private static void Fill<T>(IUIContainerProcessContext<T> context, Action<T> fill) where T : class, IObjectContainer
        {
            context.SetContainerContents += args => fill((T)args.Container);
        }

        [Fact]
        public void CompanyEmailProfileIsCheckedOnScreenAndByTheServiceAndSaved()
        {
            var companyFile = Start.SignIn("Email");
            using (var context = (CompanySendEmailProfileContext)companyFile.GetNewContext(UIViewType.CompanySendEmailProfile))
            {
                var profile = Join(new UICompanySendEmailProfile(context.GetContainerObject().CompanySendEmailProfile), context);
                // The stored name is kept so a later check can prove the rejected save changed
                // nothing.
                var storedName = profile.FromName;
                // A blank-only sender name and an address with no domain part each raise their own
                // code; Contains is used because other codes may appear alongside them.
                profile.FromName = " ";
                profile.ReplyToEmail = "accounts";
                var codes = profile.ValidationResults().Select(r => (UIValidationCode)r.PrimaryCode).ToList();
                Assert.Contains(UIValidationCode.SendEmailSettingsFromNotValid, codes);
                Assert.Contains(UIValidationCode.SendEmailSettingsEmailAddress, codes);

                // The service refuses the same profile: nothing is stored.
                Fill(context, c => c.CompanySendEmailProfile = profile.BusinessObject);
                Assert.Throws<HuxleyApplicationException>(() => context.ProcessContainerObject());
                // This second context reads from the file, not from the edited profile, so
                // matching the stored name shows the failed process wrote nothing.
                var other = (CompanySendEmailProfileContext)companyFile.GetNewContext(UIViewType.CompanySendEmailProfile);
                Assert.Equal(storedName, other.GetContainerObject().CompanySendEmailProfile.FromName);

                profile.FromName = "Bayside Traders";
                profile.ReplyToEmail = "accounts@bayside.example";
                Assert.Empty(profile.ValidationResults());
                // The Fill handler registered above still hands over profile.BusinessObject, which
                // now holds the corrected values, so no second handler is needed.
                context.ProcessContainerObject();
            }

            // A new context after disposal confirms that the values reached storage.
            using (var context = (CompanySendEmailProfileContext)companyFile.GetNewContext(UIViewType.CompanySendEmailProfile))
            {
                var saved = context.GetContainerObject().CompanySendEmailProfile;
                Assert.Equal("Bayside Traders", saved.FromName);
                Assert.Equal("accounts@bayside.example", saved.ReplyToEmail);
            }
        }

        [Fact]
        public void RoleSelectionListsTheRolesByNameUncheckedAndLocksTheSystemAdministrator()
        {
            var companyFile = Start.SignIn("Roles");
            var context = (UACUserSelectionContext)companyFile.GetNewContext(UIViewType.UACUserSelection);

            var roles = context.GetUserRoleList().ToList();

            Assert.Equal(new[] { "Administrator", "Advisor" }, roles.Select(r => r.Role));
            Assert.All(roles, r => Assert.False(r.Checked || r.IsDirty));
            Assert.All(roles, r => Assert.True(r.IsSystemRole));
            Assert.False(context.IsNzComplianceRegion);

            // The Advisor role allows entitlement changes and the Administrator role does not, but
            // the details facade refuses even the Advisor, so the lock depends on the facade as
            // well as on the role.
            var manage = new UIManageRoles();
            manage.SelectedRole = roles[0];
            Assert.False(manage.AllowChangeEntitlements);
            manage.SelectedRole = roles[1];
            Assert.True(manage.AllowChangeEntitlements);
            Assert.False(new UIManageRoleDetails { SelectedRole = roles[1] }.AllowChangeEntitlements);

            // Renaming marks the facade dirty; the new name reaches the business object through
            // ApplyChangesToBusinessObject.
            roles[1].Role = "Accountant";
            Assert.True(roles[1].IsDirty);
            roles[1].ApplyChangesToBusinessObject();
            Assert.Equal("Accountant", roles[1].BusinessObject.Name);
            Assert.NotNull(((UserContext)companyFile.GetNewContext(UIViewType.User)).BRVPolicy);
        }

        [Fact]
        public void SignInScreensCheckTheCredentialsAndSignInThroughTheLinkedIdentity()
        {
            var companyFile = Start.SignIn("SignIn");
            var context = companyFile.GetNewContext(UIViewType.OAuthSignIn);
            Assert.IsType<OAuthLoginContext>(context);

            // A 256-character user name breaks the maximum length. Only the UserName result is
            // picked out, so password rules cannot affect this check.
            var credentials = Join(new UIOAuthCredentials(new OAuthCredentials { UserName = new string('a', 256), Password = "secret" }), context);
            var result = credentials.ValidationResults().Single(r => r.PropertyName == "UserName");
            Assert.Equal(UIValidationCode.ValueError_MaxLength, (UIValidationCode)result.PrimaryCode);
            credentials.UserName = "someone@bayside.example";
            Assert.DoesNotContain(credentials.ValidationResults(), r => r.PropertyName == "UserName");

            // An empty cloud sign-on gives exactly one required-string code and one
            // password-not-verified code; sorting the codes makes the check independent of result
            // order.
            var cloud = Join(new UICloudSignOn(), context);
            Assert.Equal(new[] { UIValidationCode.StringRequired, UIValidationCode.PasswordNotVerified },
                cloud.ValidationResults().Select(r => (UIValidationCode)r.PrimaryCode).OrderBy(c => c).ToArray());
            cloud.UserName = "someone@bayside.example";
            cloud.Password = "secret";
            Assert.Empty(cloud.ValidationResults());

            Assert.IsType<ValnevikIdentityLoginContext>(companyFile.GetNewContext(UIViewType.ValnevikIdentityLogin));
            // Login by identity fails until the identity is linked. The wrong password refuses the
            // link, while the empty password is accepted for Administrator, after which Login
            // succeeds.
            Assert.False(companyFile.Login("someone@bayside.example"));
            Assert.False(companyFile.LoginAndLinkMydot("Administrator", "wrong", "someone@bayside.example"));
            Assert.True(companyFile.LoginAndLinkMydot("Administrator", string.Empty, "someone@bayside.example"));
            Assert.True(companyFile.Login("someone@bayside.example"));
        }

        [Fact]
        public void LicenceScreensSeeTheLicenceTheStandInNeverActivates()
        {
            var companyFile = Start.SignIn("Licence");
            var context = companyFile.GetNewContext(UIViewType.User);

            // An unactivated licence cannot be confirmed, and the product level screen then shows
            // the not-activated notice.
            Assert.False(context.CompanyLicence.IsActivated);
            Assert.False(((UICompanyFileLicence)context.CompanyLicence).CanBeConfirmed);
            var level = Join(new UIChangeProductLevel(), context);
            Assert.Equal(Languages.ChangeProductLevel_NotActivated_NoticeMessage, level.NoticeMessage);
            // The product codes are listed in the order None, NZStd, NZPlat, checked after a level
            // has been selected.
            level.SelectedProductLevel = ProductCode.NZPlat;
            Assert.True(level.ProductCodes.Select(p => (ProductCode)p.Key).SequenceEqual(new[] { ProductCode.None, ProductCode.NZStd, ProductCode.NZPlat }));

            // The formatted text shows the twelve digits as three groups of four; nothing has been
            // submitted, so ReturnStatus stays None.
            var serial = new UIChangeSerialNumberSettings(new ChangeSerialNumberSettings()) { OldSerialNumber = "1234 5678 9012", SerialNumber = "123456789012" };
            Assert.Equal("1234 5678 9012", serial.SerialNumberFormatted);
            Assert.Equal(ChangeSerialNumberReturnStatus.None, serial.ReturnStatus);
        }

        [Fact]
        public void InTrayReceivesUploadsListsTheUnlinkedAndLinksAndDeletesThem()
        {
            var companyFile = Start.SignIn("InTray");
            string key;
            using (var context = (InTrayContext)companyFile.GetNewContext(UIViewType.InTray))
            {
                // BeginS3Upload returns a record whose Key is read by name. Ending the upload with
                // that key registers the file and returns the same key as its DocumentId.
                key = Record.Get<string>(context.BeginS3Upload(), "Key");
                Assert.Equal(key, context.EndS3Upload("invoice.pdf", key).DocumentId);
                // The unique address stays the same across calls until it is regenerated, which
                // hands back a different one.
                var address = context.GetUniqueEmailAddress();
                Assert.Equal(address, context.GetUniqueEmailAddress());
                Assert.NotEqual(address, context.RegenerateUniqueEmailAddress());
            }

            // Each block opens a fresh context, so the list and the metadata are read back from
            // the file rather than carried over from the last context.
            using (var context = (InTrayContext)companyFile.GetNewContext(UIViewType.InTray))
            {
                var document = Join(new UIDocument(context.GetCompositeObjectForUnlinkedDocuments().Documents.Single()), context);
                Assert.Equal("invoice.pdf", document.FileName);
                // No OCR has run, so HasOcrData is the text No rather than a boolean.
                Assert.Equal("No", document.HasOcrData);
                context.LinkDocument(Record.Create<ILinkedDocument>(new Dictionary<string, object> { { "DocumentId", key } }));
            }

            using (var context = (InTrayContext)companyFile.GetNewContext(UIViewType.InTray))
            {
                // A linked document leaves the unlinked list but keeps its metadata, with status
                // Linked, until deletion; after that the lookup returns no entries.
                Assert.Empty(context.GetCompositeObjectForUnlinkedDocuments().Documents);
                Assert.Equal("Linked", context.GetMetadata(new[] { key }).Single().Status);
                context.DeleteDocument(key);
                Assert.Empty(context.GetMetadata(new[] { key }));
            }
        }

        [Fact]
        public void AttachmentsBelongToTheirRecordAndShowInThePdfViewer()
        {
            var companyFile = Start.SignIn("Attachments");
            // The relationship ties a document to a bill by key and uid; a fresh Guid gives a bill
            // with no earlier attachments.
            var bill = new AttachmentRelationship { RelationshipKey = AttachmentContext.RelationshipKey_BillUID, Uid = Guid.NewGuid() };
            // The content is sent base64-encoded, and the viewer must return exactly these bytes.
            var content = new byte[] { 37, 80, 68, 70 };
            var uploaded = ((AttachmentContext)companyFile.GetNewContext(UIViewType.Attachment))
                .UploadDocument("bill.pdf", "application/pdf", Convert.ToBase64String(content), bill);
            var documentId = Record.Get<string>(uploaded, "DocumentId");

            var attached = ((AttachmentContext)companyFile.GetNewContext(UIViewType.Attachment)).Documents(bill).Documents.Single();
            Assert.Equal("bill.pdf", attached.FileName);
            // A second bill with the same key but another uid sees no documents, so attachments
            // are filtered by uid and not just by key.
            var other = new AttachmentRelationship { RelationshipKey = AttachmentContext.RelationshipKey_BillUID, Uid = Guid.NewGuid() };
            Assert.Empty(((AttachmentContext)companyFile.GetNewContext(UIViewType.Attachment)).Documents(other).Documents);

            // The viewer context is created before the deletion and reused after it: the
            // Alexandria lookup returns the content by document id, and the BillFlow lookup
            // returns null once the document is deleted.
            var viewer = (PdfViewerContext)companyFile.GetNewContext(UIViewType.PdfViewer);
            Assert.Equal(content, viewer.GetCompositeObjectByDocumentIdViaAlexandria(documentId).Content);

            ((AttachmentContext)companyFile.GetNewContext(UIViewType.Attachment)).DeleteDocument(documentId);
            Assert.Null(viewer.GetCompositeObjectByDocumentIdViaBillFlow(documentId));
        }

        [Fact]
        public void DocumentLinkedToAnEntryIsCountedOnIt()
        {
            var companyFile = Start.SignIn("Linked");
            var inTray = (InTrayContext)companyFile.GetNewContext(UIViewType.InTray);
            var key = Record.Get<string>(inTray.BeginS3Upload(), "Key");
            inTray.EndS3Upload("receipt.pdf", key);
            var spend = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney);
            var uid = Guid.NewGuid().ToString();
            // LinkDocument returns a collection of problems. It is empty when the uploaded key is
            // linked to an event uid and not empty for an unknown document id.
            Assert.Empty(spend.LinkDocument(Record.Create<ILinkedDocument>(new Dictionary<string, object> { { "DocumentId", key }, { "EventUid", uid } })));
            Assert.Equal("Linked", spend.GetDocumentMetadata(key).Status);
            // GetCount is keyed by event uid and here counts the one linked document.
            Assert.Equal(1, spend.GetCount(uid)[uid]);
            Assert.NotEmpty(spend.LinkDocument(Record.Create<ILinkedDocument>(new Dictionary<string, object> { { "DocumentId", "none" } })));
        }

        [Fact]
        public void ToDoListShowsOverdueSchedulesAndRecordingMovesThemOn()
        {
            var companyFile = Start.SignIn("ToDo");
            var due = DateTime.Today.AddDays(-3);
            // The schedule is saved through CreateCopy: GetNewContainerObject first, then Fill
            // supplies an empty template and the Rent schedule that fell due three days ago.
            using (var copy = (CreateCopyContext)companyFile.GetNewContext(UIViewType.CreateCopy))
            {
                copy.GetNewContainerObject();
                var schedule = Record.Create<IBusinessObject>(new Dictionary<string, object> { { "Name", "Rent" }, { "NextDue", (DateTime?)due } });
                Fill(copy, c => { c.Template = Record.Create<IAggregateRoot>(); c.Schedule = schedule; });
                copy.ProcessContainerObject();
            }

            using (var context = (ToDoListContext)companyFile.GetNewContext(UIViewType.ToDoList))
            {
                var schedule = context.GetContainerObject().RecurringSchedules.Single();
                var item = Join(new UIRecurringScheduleItem(schedule), context);
                Assert.Equal("Rent", item.Name);
                // Overdue counts whole days past NextDue, so today minus three gives 3. The
                // frequency reads Monthly although the schedule set none.
                Assert.Equal(3, item.Overdue);
                Assert.Equal("Monthly", item.FrequencyText);

                // The container type is set before processing because it selects which list the
                // process records.
                context.ToDoContainerType = ToDoContainerType.RecurringTransactions;
                Fill(context, c => c.RecurringSchedules.Add(schedule));
                context.ProcessContainerObject();
                Assert.Equal(new[] { schedule.Id }, context.ProcessedRecurringTransScheduleIds);
            }

            using (var context = (ToDoListContext)companyFile.GetNewContext(UIViewType.ToDoList))
            {
                var schedule = context.GetContainerObject().RecurringSchedules.Single();
                // Recording moves NextDue on one month from the old due date, not from today, so
                // today minus three becomes that date plus one month. LastPosted becomes today and
                // Overdue is cleared.
                Assert.Equal(due.AddMonths(1), schedule.NextDue);
                Assert.Equal(DateTime.Today, schedule.LastPosted);
                Assert.Null(schedule.Overdue);

            }

            // Recurring sales hand back the transactions made; contact alerts the logs cleared.
            using (var logs = (ContactLogContext)companyFile.GetNewContext(UIViewType.ContactLog))
            {
                // The log is saved with today as its next contact date for a newly saved customer
                // card; the alert below refers to log id 1 and expects it to be this log.
                var log = logs.GetNewContainerObject(CardsTests.SaveNewCard(companyFile, CardType.Customer, card => card.CompanyName = "Harbour Traders")).ContactLog;
                log.NextContactDate = DateTime.Today;
                Fill(logs, c => ((ContactLogContainer)c).ContactLog = log);
                logs.ProcessContainerObject();
            }
            using (var context = (ToDoListContext)companyFile.GetNewContext(UIViewType.ToDoList))
            {
                var schedule = context.GetContainerObject().RecurringSchedules.Single();
                Fill(context, c =>
                {
                    if (context.ToDoContainerType == ToDoContainerType.RecurringSales)
                        c.RecurringSchedules.Add(schedule);
                    else
                        c.ContactAlerts.Add(Record.Create<IContactAlertList>(new Dictionary<string, object> { { "Id", 1 } }));
                });
                context.ToDoContainerType = ToDoContainerType.RecurringSales;
                context.ProcessContainerObject();
                // Processing recurring sales reports the created event, whose memo is the schedule
                // name.
                Assert.Equal("Rent", context.CreatedEvents.Single().Memo);
                context.ToDoContainerType = ToDoContainerType.ContactsAlert;
                context.ProcessContainerObject();
                // Processing the alert with Id 1 reports that log as removed and clears its next
                // contact date.
                Assert.Equal(new[] { 1 }, context.RemovedContactLogIds);
                Assert.Null(((ContactLogContext)companyFile.GetNewContext(UIViewType.ContactLog)).GetContainerObject(1).ContactLog.NextContactDate);
            }
        }

        [Fact]
        public void TransactionDateIsBlockedBeforeConversionAndInALockedPeriod()
        {
            var companyFile = Start.SignIn("Dates");
            var context = companyFile.GetNewContext(UIViewType.ToDoList);
            var date = Join(new UITransactionDate(), context);
            // The helper picks the single TransactionDate result and reads its code. Success is
            // itself reported as a result, so Single does not fail on a valid date.
            Func<UIValidationCode> code = () => (UIValidationCode)date.ValidationResults().Single(r => r.PropertyName == "TransactionDate").PrimaryCode;

            Assert.Equal(UIValidationCode.Success, code());
            // One day before the conversion date is enough to block the date.
            date.TransactionDate = date.ConversionDate.Value.AddDays(-1);
            Assert.Equal(UIValidationCode.TransactionOccursBeforeConversionDate, code());

            // Changing preferences on the shared context changes the facade's result without
            // joining it again.
            var preferences = (UICompanyPreferences)context.CompanyPreferences;
            preferences.LockPeriods = true;
            // With the lock date two months into the year and the transaction one month in, the
            // transaction falls before the lock date and so in the locked period.
            preferences.LockDate = date.StartOfFinancialYear.AddMonths(2);
            date.TransactionDate = date.StartOfFinancialYear.AddMonths(1);
            Assert.Equal(UIValidationCode.TransactionInLockedPeriod, code());
            // The locked-period result is the only one left, and it blocks.
            Assert.Equal(Severity.Blocking, date.ValidationResults().Single().Severity);
        }

        [Fact]
        public void NewCompanyFileAssistantWorksOutTheFileNameAndTheFinancialYear()
        {
            // The application is opened without signing in to a company file, and the new-file
            // context reports a licence for one concurrent user.
            Start.Open("NewFile", out var application);
            var context = (NewCompanyFileContext)application.GetNewContext(UIViewType.NewCompanyFile);
            Assert.Equal(1, context.ApplicationLicence.MaxConcurrentUsers);

            // The schema version set here reappears as SchemaVersionMajor 2026 in the online file
            // info.
            var settings = Join(new UINewCompanyFileSettings(Record.Create<INewCompanyFileSettings>(new Dictionary<string, object>
            {
                { nameof(INewCompanyFileSettings.SchemaVersion), new Version(2026, 1) },
            })), context);
            // A slash is dropped from the file name while spaces are kept, and the full path ends
            // in the name followed by .myox.
            settings.CompanyName = "Bayside/Traders";
            Assert.Equal("BaysideTraders", settings.DatabaseFileName);
            Assert.EndsWith("BaysideTraders.myox", settings.DatabaseFileNameWithPath);
            settings.CompanyName = "Bayside Traders";
            Assert.Equal("Bayside Traders", settings.DatabaseFileName);

            // Financial year 2027 with year-end month 6 starts on the first day of month 7 in the
            // year before and ends on the last day of month 6 in 2027. Conversion month 9 comes
            // after month 6, so it falls in the year before. The texts use the current culture's
            // short date format.
            settings.CurrentFinancialYear = 2027;
            settings.EndOfYearMonth = 6;
            settings.MonthToConvert = 9;
            Assert.Equal(new DateTime(2026, 7, 1).ToString("d"), settings.StartOfFinancialYearText);
            Assert.Equal(new DateTime(2027, 6, 30).ToString("d"), settings.EndOfFinancialYearText);
            Assert.Equal(new DateTime(2026, 9, 1).ToString("d"), settings.ConversionDateTimeText);

            // Setting the serial number strips the spaces.
            settings.SerialNumber = "1234 5678 9012";
            Assert.Equal("123456789012", settings.SerialNumber);
            var online = NewCompanyFileContext.CreateOnlineFileInfo(settings.BusinessObject);
            Assert.Equal("Bayside Traders", online.CompanyName);
            Assert.Equal(2026, online.SchemaVersionMajor);
        }

        [Fact]
        public void LibraryBrowserNamesItsItemsAndChecksANetworkLocation()
        {
            Start.Open("Library", out var application);
            var context = (LibraryBrowserContext)application.GetNewContext(UIViewType.LibraryBrowser);

            // The bracketed server prefix and the file name are both left out of ParentPath, and a
            // .myox path under it is not an online file.
            var item = new UILibraryItem(@"[OFFICE:4000]\Clients\Bayside.myox");
            Assert.Equal("Bayside.myox", item.Name);
            Assert.Equal("Clients", item.ParentPath);
            Assert.False(item.IsOnlineFile);

            // A blank name and port 70000, beyond the TCP range, each raise a code;
            // GetPropertiesToValidate(null) chooses which properties are checked.
            var location = Join(new UINetworkLocation(new UILibraryServerAddress("office", 4000) { Name = "Office" }), context);
            location.Name = string.Empty;
            location.Port = 70000;
            var codes = location.ValidationResults(location.GetPropertiesToValidate(null)).Select(r => (UIValidationCode)r.PrimaryCode).ToList();
            Assert.Contains(UIValidationCode.LibraryServerNameBlank, codes);
            Assert.Contains(UIValidationCode.LibraryServerPortInvalid, codes);
            location.Name = "Office";
            location.Port = 4000;
            Assert.Empty(location.ValidationResults(location.GetPropertiesToValidate(null)));

            var browser = Join(new UILibraryBrowser(), context);
            // In FileOpen mode the title uses the server's display name, Office, not its host
            // name.
            browser.ScreenMode = LibraryBrowserActionParameter.FileOpen;
            browser.SelectedServer = new UILibraryServerAddress("office", 4000) { Name = "Office" };
            Assert.Equal("Company files in Office", browser.LibraryItemsTitle);
        }

        [Fact]
        public void CommandCentreHandsOutServicesAndReportsPreferenceChanges()
        {
            var companyFile = Start.SignIn("CommandCentre");
            ((PostLoginContext)companyFile.GetNewContext(UIViewType.PostLogin)).GetContainerObject();
            var context = (CommandCenterContext)companyFile.GetNewContext(UIViewType.CommandCenter);
            var changes = 0;
            // Counts PreferenceChanged events; clearing the Account cache must not raise one.
            context.PreferenceChanged += (sender, args) => changes++;
            companyFile.ClearCache(SetType.Account);
            Assert.Equal(0, changes);
            Assert.False(((UICompanyPreferences)context.CompanyPreferences).UseTimesheets);

            using (var preferences = (PreferencesContext)companyFile.GetNewContext(UIViewType.Preferences))
            {
                var loaded = preferences.GetContainerObject();
                var company = Join(new UICompanyPreferences((IIntCompanyPreferences)loaded.CompanyPreferences), preferences);
                var user = Join(new UIUserPreferences(loaded.UserPreferences), preferences);
                var screen = Join(new UIPreferences(), preferences);
                // The screen facade is given both preference facades before either is edited.
                screen.SetCompanyPreferences(company);
                screen.SetUserPreferences(user);
                company.UseTimesheets = true;
                user.UseEasyFill = false;
                // Fill writes both edited business objects into the container that processing
                // saves.
                Fill(preferences, c => { c.CompanyPreferences = company.BusinessObject; c.UserPreferences = user.BusinessObject; });
                preferences.ProcessContainerObject();
            }
            // The next screen loaded brings the saved preferences into the cache.
            var saved = ((PreferencesContext)companyFile.GetNewContext(UIViewType.Preferences)).GetContainerObject();
            Assert.True(((IIntCompanyPreferences)saved.CompanyPreferences).UseTimesheets);
            Assert.False(saved.UserPreferences.UseEasyFill);
            // Exactly one change event is raised, and the command centre's own preferences now
            // show the new value.
            Assert.Equal(1, changes);
            Assert.True(((UICompanyPreferences)context.CompanyPreferences).UseTimesheets);
        }

        [Fact]
        public void BusinessCalendarListsTheDaysThatDifferFromTheWeekAndTheMonthNotes()
        {
            var companyFile = Start.SignIn("Calendar");
            var context = companyFile.GetNewContext(UIViewType.Preferences);
            var calendar = Join(new UIBusinessCalendar(), context);
            // DefaultMonday makes Mondays working days; the first selected date is then taken as a
            // Monday.
            calendar.DefaultMonday = true;
            var monday = calendar.DatesSelected.First();
            // Removing that Monday and adding the Saturday five days later leaves two dates that
            // differ from their weekday's default.
            calendar.DatesSelected.Remove(monday);
            calendar.DatesSelected.Add(monday.AddDays(5));

            var days = calendar.GetCustomisedWorkingDays().ToList();
            Assert.Equal(new[] { monday, monday.AddDays(5) }, days.Select(d => d.CalendarDate).OrderBy(d => d));
            Assert.Equal(new KeyValuePair<DayOfWeek, bool>(DayOfWeek.Monday, false), calendar.GetChangedStandardDays().Single());

            calendar.SelectedMonth = new DateTime(monday.Year, monday.Month, 1);
            // Trailing spaces are trimmed from the month note. A note for the whole month is not
            // day specific, and since no note was emptied, the emptied list stays empty.
            calendar.MonthData = "Stocktake  ";
            var note = calendar.GetChangedCalendarEvents().Single();
            Assert.Equal("Stocktake", note.Description);
            Assert.False(note.IsDayOfMonthSpecific);
            Assert.Empty(calendar.GetChangedToEmptyCalendarEvents());
        }

        [Fact]
        public void BusinessCalendarMarksEachDayThatDiffersFromItsWeekdayTheOtherWay()
        {
            var companyFile = Start.SignIn("CalendarDays");
            // This repeats the setup of the test above but checks the working-day flag of each
            // customised date.
            var calendar = Join(new UIBusinessCalendar(), companyFile.GetNewContext(UIViewType.Preferences));
            calendar.DefaultMonday = true;
            var monday = calendar.DatesSelected.First();
            calendar.DatesSelected.Remove(monday);
            calendar.DatesSelected.Add(monday.AddDays(5));

            var days = calendar.GetCustomisedWorkingDays().OrderBy(d => d.CalendarDate);
            // The removed Monday is marked non-working and the added Saturday working: each
            // customised day takes the opposite of its weekday's default.
            Assert.Equal(new[] { (monday, false), (monday.AddDays(5), true) }, days.Select(d => (d.CalendarDate, d.IsWorkingDay)));
        }
    }
}
