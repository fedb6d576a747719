using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.StandIn;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Context.ARLive;
using VALNEVIK.Huxley.UI.Model.Facades;
using VALNEVIK.Huxley.UI.Model.Facades.ActivationAndConfirmation;
using VALNEVIK.Huxley.UI.Model.Facades.Authorisation;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Setup;
using VALNEVIK.Huxley.UI.Model.Facades.Users;
using VALNEVIK.Huxley.UI.Model.Facades.Users.UAC;
using VALNEVIK.Huxley.UI.Resources;
using Xunit;
using Record = VALNEVIK.Huxley.StandIn.Record;

namespace VALNEVIK.Huxley.Tests
{
    public class CompanySetupTests
    {
        private static T Join<T>(T facade, IUIContext context) where T : IUIContextInjector
        {
            facade.SetContext(context);
            return facade;
        }

        private static void Fill<T>(IUIContainerProcessContext<T> context, Action<T> fill) where T : class, IObjectContainer
        {
            context.SetContainerContents += args => fill((T)args.Container);
        }

        [Fact]
        public void PreferencesSaveTheCompanysAndTheUsersChoices()
        {
            var companyFile = Start.SignIn("Preferences");
            using (var context = (PreferencesContext)companyFile.GetNewContext(UIViewType.Preferences))
            {
                var loaded = context.GetContainerObject();
                var company = Join(new UICompanyPreferences((IIntCompanyPreferences)loaded.CompanyPreferences), context);
                var user = Join(new UIUserPreferences(loaded.UserPreferences), context);
                var preferences = Join(new UIPreferences(), context);
                preferences.SetCompanyPreferences(company);
                preferences.SetUserPreferences(user);

                company.UseTimesheets = true;
                user.UseEasyFill = false;
                Fill(context, c => { c.CompanyPreferences = company.BusinessObject; c.UserPreferences = user.BusinessObject; });
                context.ProcessContainerObject();
            }

            using (var context = (PreferencesContext)companyFile.GetNewContext(UIViewType.Preferences))
            {
                var saved = context.GetContainerObject();
                Assert.True(((IIntCompanyPreferences)saved.CompanyPreferences).UseTimesheets);
                Assert.False(saved.UserPreferences.UseEasyFill);
            }
        }

        [Fact]
        public void CompanyEmailProfileIsCheckedOnScreenAndByTheServiceAndSaved()
        {
            var companyFile = Start.SignIn("Email");
            using (var context = (CompanySendEmailProfileContext)companyFile.GetNewContext(UIViewType.CompanySendEmailProfile))
            {
                var profile = Join(new UICompanySendEmailProfile(context.GetContainerObject().CompanySendEmailProfile), context);
                var storedName = profile.FromName;
                profile.FromName = " ";
                profile.ReplyToEmail = "accounts";
                var codes = profile.ValidationResults().Select(r => (UIValidationCode)r.PrimaryCode).ToList();
                Assert.Contains(UIValidationCode.SendEmailSettingsFromNotValid, codes);
                Assert.Contains(UIValidationCode.SendEmailSettingsEmailAddress, codes);

                // The service refuses the same profile: nothing is stored.
                Fill(context, c => c.CompanySendEmailProfile = profile.BusinessObject);
                context.ProcessContainerObject();
                var other = (CompanySendEmailProfileContext)companyFile.GetNewContext(UIViewType.CompanySendEmailProfile);
                Assert.Equal(storedName, other.GetContainerObject().CompanySendEmailProfile.FromName);

                profile.FromName = "Bayside Traders";
                profile.ReplyToEmail = "accounts@bayside.example";
                Assert.Empty(profile.ValidationResults());
                context.ProcessContainerObject();
            }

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

            var manage = new UIManageRoles();
            manage.SelectedRole = roles[0];
            Assert.False(manage.AllowChangeEntitlements);
            manage.SelectedRole = roles[1];
            Assert.True(manage.AllowChangeEntitlements);
            Assert.False(new UIManageRoleDetails { SelectedRole = roles[1] }.AllowChangeEntitlements);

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

            var credentials = Join(new UIOAuthCredentials(new OAuthCredentials { UserName = new string('a', 256), Password = "secret" }), context);
            var result = credentials.ValidationResults().Single(r => r.PropertyName == "UserName");
            Assert.Equal(UIValidationCode.ValueError_MaxLength, (UIValidationCode)result.PrimaryCode);
            credentials.UserName = "someone@bayside.example";
            Assert.DoesNotContain(credentials.ValidationResults(), r => r.PropertyName == "UserName");

            Assert.IsType<ValnevikIdentityLoginContext>(companyFile.GetNewContext(UIViewType.ValnevikIdentityLogin));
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

            Assert.False(context.CompanyLicence.IsActivated);
            Assert.False(((UICompanyFileLicence)context.CompanyLicence).CanBeConfirmed);
            var level = Join(new UIChangeProductLevel(), context);
            Assert.Equal(Languages.ChangeProductLevel_NotActivated_NoticeMessage, level.NoticeMessage);
            level.SelectedProductLevel = ProductCode.NZPlat;
            Assert.True(level.ProductCodes.Select(p => (ProductCode)p.Key).SequenceEqual(new[] { ProductCode.None, ProductCode.NZStd, ProductCode.NZPlat }));

            var serial = new UIChangeSerialNumberSettings(new ChangeSerialNumberSettings()) { OldSerialNumber = "1234 5678 9012", SerialNumber = "123456789012" };
            Assert.Equal("1234 5678 9012", serial.OldSerialNumber);
            Assert.Equal("1234 5678 9012", serial.SerialNumberFormatted);
            Assert.Equal(ChangeSerialNumberReturnStatus.None, serial.ReturnStatus);
        }

        [Fact]
        public void CreateCopySavesTheTemplateOnANamedScheduleAndLoadsIt()
        {
            var companyFile = Start.SignIn("Copy");
            var template = Record.Create<IAggregateRoot>(new Dictionary<string, object> { { "Memo", "Monthly rent" } });
            int scheduleId;
            using (var context = (CreateCopyContext)companyFile.GetNewContext(UIViewType.CreateCopy))
            {
                context.GetNewContainerObject();
                var schedule = Record.Create<IBusinessObject>();
                Fill(context, c => { c.Template = template; c.Schedule = schedule; });
                context.ProcessContainerObject();
                Assert.Equal(0, context.LastSavedScheduleId);

                Record.Set(schedule, "Name", "Rent");
                context.ProcessContainerObject();
                scheduleId = context.LastSavedScheduleId;
                Assert.NotEqual(0, scheduleId);
            }

            using (var context = (CreateCopyContext)companyFile.GetNewContext(UIViewType.CreateCopy))
            {
                var saved = context.GetContainerObject(scheduleId);
                Assert.Equal("Rent", Record.Get<string>(saved.Schedule, "Name"));
                Assert.Equal("Monthly rent", Record.Get<string>(saved.Template, "Memo"));
            }
        }
    }
}
