/*
 * Tests for the payroll setup screens: deduction, entitlement, expense and superannuation
 * categories, wage categories, state payroll tax, funds, closing a payroll year, Single Touch
 * Payroll, and employee payroll and onboarding details. Each test signs in to its own named
 * company file with Start.SignIn and opens a typed context for a screen with Open. It wraps the
 * context's business objects in UI facades bound through Facade, and saves by putting the facade's
 * business object into the container inside a PayRunTests.Save or JobsTests.Save callback,
 * checking the rule codes returned. Most tests then open a second context on the same company file
 * and compare what it reads back. This shows that values were stored, not merely held by the
 * facade that was edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.StandIn;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Context.ARLive;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll;
using VALNEVIK.Huxley.UI.Model.Facades.ClosePayrollYear;
using VALNEVIK.Huxley.UI.Model.Facades.FlareOnboarding;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// The tests share no fields. Each builds everything from its own sign-in, so a file's state
    /// comes only from steps earlier in the same test.
    /// </summary>
    public class PayrollSetupTests
    {
        /// <summary>
        /// Binds the facade to the context and returns that same instance, so a facade can be
        /// built, bound and assigned in one expression. The UIObject constraint is what makes
        /// SetContext callable here.
        /// </summary>
        private static T Facade<T>(IUIContext context, T facade) where T : UI.Model.Facades.Base.UIObject
        {
            facade.SetContext(context);
            return facade;
        }

        /// <summary>
        /// The cast is unchecked against the view type. A view type whose context is not a TContext
        /// throws InvalidCastException here rather than failing later in the test.
        /// </summary>
        private static TContext Open<TContext>(IUICompanyFile companyFile, UIViewType viewType)
        {
            return (TContext)companyFile.GetNewContext(viewType);
        }

        [Fact]
        public void DeductionCategoryRefusesAnEmptyOrTakenNameAndLoadsWhatWasSaved()
        {
            var companyFile = Start.SignIn("Deductions");
            // Each category screen is reached by pairing a context class with its view type. The
            // same pair is used again below to reopen the stored category.
            var context = Open<DeductionPayrollCategoryContext>(companyFile, UIViewType.DeductionPayrollCategory);
            var deduction = Facade(context, new UIDeductionPayrollCategory(context.GetNewContainerObject().DeductionPayrollCategory));
            // A new deduction is based on and limited by no category until one is chosen.
            Assert.Null(deduction.CalculationBasisPayrollCategory);
            Assert.Null(deduction.LimitPayrollCategory);
            // Clearing the basis and the limit leaves none, and reading them again gives null.
            deduction.CalculationBasisPayrollCategory = null;
            deduction.LimitPayrollCategory = null;
            Assert.Null(deduction.CalculationBasisPayrollCategory);
            Assert.Null(deduction.LimitPayrollCategory);
            // A name of only spaces is set so that the first save shows blank text counts as
            // missing. Required is then the only code reported, while the 2.5 percentage and the
            // basis are accepted.
            deduction.CategoryName = "  ";
            deduction.CalculationBasisPercentage = 2.5m;
            deduction.CalculationBasis = (int)DeductionCalculationBasis.OrdinaryTimeEarnings;

            // PayRunTests.Save receives the context and a callback that puts the edited business
            // object into the container being saved. It returns the rule codes as ints, which is
            // why the expected codes are cast from RuleCode.
            Assert.Equal(new[] { (int)RuleCode.Required }, PayRunTests.Save(context, c => ((DeductionPayrollCategoryContainer)c).DeductionPayrollCategory = deduction.BusinessObject));
            // The surrounding spaces are kept on purpose: the reloaded category below expects the
            // name trimmed to "Union Fees".
            deduction.CategoryName = " Union Fees ";
            // Each exemption picked on the screen is stored under its own category.
            deduction.InjectExemptBusinessObject(context.CreateService<IIntDeductionPayrollCategoryService>(false).GetNewDeductionExemptPayrollCategoryRef(), null);
            // Both rows are selected and carry category ids 1 and 2. The reloaded category must
            // list exactly those ids in that order.
            deduction.ExemptList = new[] { new UIExemptPayrollCategory(1, 1, "Tax", "PAYG", true), new UIExemptPayrollCategory(2, 1, "Tax", "Extra PAYG", true) };
            Assert.Empty(PayRunTests.Save(context, c => ((DeductionPayrollCategoryContainer)c).DeductionPayrollCategory = deduction.BusinessObject));

            // A fresh context reads the category by the id it received on save, so the checks
            // below see stored values, not the edited facade.
            var again = Open<DeductionPayrollCategoryContext>(companyFile, UIViewType.DeductionPayrollCategory);
            var loaded = Facade(again, new UIDeductionPayrollCategory(again.GetContainerObject(deduction.Id).DeductionPayrollCategory));
            Assert.Equal("Union Fees", loaded.CategoryName);
            Assert.Equal(2.5m, loaded.CalculationBasisPercentage);
            Assert.Equal((int)DeductionCalculationBasis.OrdinaryTimeEarnings, loaded.CalculationBasis);
            Assert.Equal(new[] { 1, 2 }, loaded.BusinessObject.ExemptTaxpayrollCategories.Select(e => e.PayrollCategoryId));

            var duplicate = Open<DeductionPayrollCategoryContext>(companyFile, UIViewType.DeductionPayrollCategory);
            var second = Facade(duplicate, new UIDeductionPayrollCategory(duplicate.GetNewContainerObject().DeductionPayrollCategory));
            // This name differs from the stored "Union Fees" only in letter case. NotUnique is
            // still returned, so the name check ignores case and the trimmed spaces.
            second.CategoryName = "union fees";
            Assert.Equal(new[] { (int)RuleCode.NotUnique }, PayRunTests.Save(duplicate, c => ((DeductionPayrollCategoryContainer)c).DeductionPayrollCategory = second.BusinessObject));
        }

        [Fact]
        public void EntitlementCategoryKeepsItsExemptWageCategoriesUntilTheBasisIsNoLongerPercentOfWages()
        {
            var companyFile = Start.SignIn("Entitlements");
            var context = Open<EntitlementPayrollCategoryContext>(companyFile, UIViewType.EntitlementPayrollCategory);
            var leave = Facade(context, new UIEntitlementPayrollCategory(context.GetNewContainerObject().EntitlementPayrollCategory));
            leave.CategoryName = "Annual Leave Accrual";
            // PercentOfWages is the basis under which the facade lists wage categories as possible
            // exemptions. In a new file that list is just the two system wage categories, in this
            // order, with none selected.
            leave.CalculationBasis = (int)EntitlementCalculationBasis.PercentOfWages;
            var exemptions = leave.ExemptList;
            Assert.Equal(new[] { "Base Salary", "Base Hourly" }, exemptions.Select(e => e.Description));
            Assert.All(exemptions, e => Assert.False(e.Selected));
            // The exemption is added straight to the business object for the second row, Base
            // Hourly, rather than through ExemptList. The reloaded facade must still show it as
            // selected.
            leave.BusinessObject.ExemptPayrollCategories.Add(Exemption(context, exemptions[1]));
            Assert.Empty(PayRunTests.Save(context, c => ((EntitlementPayrollCategoryContainer)c).EntitlementPayrollCategory = leave.BusinessObject));

            var again = Open<EntitlementPayrollCategoryContext>(companyFile, UIViewType.EntitlementPayrollCategory);
            var loaded = Facade(again, new UIEntitlementPayrollCategory(again.GetContainerObject(leave.Id).EntitlementPayrollCategory));
            Assert.Equal(new[] { false, true }, loaded.ExemptList.Select(e => e.Selected));

            // Any basis other than PercentOfWages, here the next enum value, clears the stored
            // exemptions at once on the business object, before any save.
            loaded.CalculationBasis = (int)EntitlementCalculationBasis.PercentOfWages + 1;
            Assert.Empty(loaded.BusinessObject.ExemptPayrollCategories);
        }

        /// <summary>
        /// Builds an exemption reference from the entitlement service and copies the row's category
        /// id and type onto it. The type goes through a cast from the row's int to
        /// EntitlementExemptPayrollCategoryType.
        /// </summary>
        private static IEntitlementExemptPayrollCategoryRef Exemption(IUIContext context, UIExemptPayrollCategory row)
        {
            var exemption = context.CreateService<IEntitlementPayrollCategoryService>().GetNewExemptionPayrollCategoryRef();
            exemption.PayrollCategoryId = row.PayrollCategoryId;
            exemption.PayrollCategoryTypeEnum = (EntitlementExemptPayrollCategoryType)row.PayrollCategoryType;
            return exemption;
        }

        [Fact]
        public void ExpenseCategoryRefusesAPercentageOverAHundredAndLoadsWhatWasSaved()
        {
            var companyFile = Start.SignIn("Expenses");
            var context = Open<ExpensePayrollCategoryContext>(companyFile, UIViewType.ExpensePayrollCategory);
            var expense = Facade(context, new UIExpensePayrollCategory(context.GetNewContainerObject().ExpensePayrollCategory));
            expense.CategoryName = "Workers Compensation";
            expense.CalculationBasis = (int)ExpenseCalculationBasis.WagesItem;
            // 150 is over 100, so the first save reports PercentageOutOfRange. The expense account
            // is still unset; between this save and the passing one only the percentage and the
            // account change, so Required covers the missing account.
            expense.CalculationBasisPercentage = 150m;

            // OrderBy makes the check independent of the order in which the rules report. The
            // expected pair must then be listed in ascending numeric order.
            Assert.Equal(new[] { (int)RuleCode.Required, (int)RuleCode.PercentageOutOfRange }, PayRunTests.Save(context, c => ((ExpensePayrollCategoryContainer)c).ExpensePayrollCategory = expense.BusinessObject).OrderBy(c => c));
            expense.CalculationBasisPercentage = 1.75m;
            // The expense account is the account with id 1, wrapped in a UIAccount bound to the
            // same context. The reloaded category checks that id.
            expense.ExpenseAccount = Facade(context, new UIAccount(context.CreateService<IAccountService>().GetItemById(1)));
            Assert.Empty(PayRunTests.Save(context, c => ((ExpensePayrollCategoryContainer)c).ExpensePayrollCategory = expense.BusinessObject));

            var again = Open<ExpensePayrollCategoryContext>(companyFile, UIViewType.ExpensePayrollCategory);
            var loaded = Facade(again, new UIExpensePayrollCategory(again.GetContainerObject(expense.Id).ExpensePayrollCategory));
            Assert.Equal("Workers Compensation", loaded.CategoryName);
            Assert.Equal(1.75m, loaded.CalculationBasisPercentage);
            Assert.Equal(1, loaded.ExpenseAccount.Id);
        }

        [Fact]
        public void SuperannuationExpenseCategoryAsksANewCategoryForItsBasisAndKeepsItsExemptions()
        {
            var companyFile = Start.SignIn("Super");
            var context = Open<SuperannuationPayrollCategoryContext>(companyFile, UIViewType.SuperPayrollCategories);
            // Superannuation categories come from
            // GetNewSuperannuationExpenseServiceContainerObject, not GetNewContainerObject, and
            // are reloaded below through the matching GetById method.
            var super = Facade(context, new UISuperannuationExpensePayrollCategory(context.GetNewSuperannuationExpenseServiceContainerObject().SuperannuationPayrollCategory));
            // ValidationResultsNoThread checks only the properties named in the list. A new
            // category with no contribution basis reports SuperBasisNotSelected.
            Assert.Contains(super.ValidationResultsNoThread(new List<string> { "SuperContributionBasis" }), r => r.PrimaryCode == (int)UIValidationCode.SuperBasisNotSelected);

            super.CategoryName = "Superannuation Guarantee";
            // ExemptList is read, one row is ticked, and the list is assigned back, so the facade
            // receives the edited rows before the save.
            var rows = super.ExemptList;
            rows.First(r => r.Description == "Base Hourly").Selected = true;
            super.ExemptList = rows;
            // The save reports no rule codes even though no contribution basis was chosen. The
            // basis prompt is checked through screen validation rather than through the save.
            Assert.Empty(PayRunTests.Save(context, c => ((SuperannuationPayrollCategoryContainer)c).SuperannuationPayrollCategory = super.BusinessObject));

            var again = Open<SuperannuationPayrollCategoryContext>(companyFile, UIViewType.SuperPayrollCategories);
            var loaded = Facade(again, new UISuperannuationExpensePayrollCategory(again.GetByIdSuperannuationExpenseServiceContainerObject(super.Id).SuperannuationPayrollCategory));
            Assert.Equal("Superannuation Guarantee", loaded.CategoryName);
            Assert.Equal(new[] { "Base Hourly" }, loaded.ExemptList.Where(r => r.Selected).Select(r => r.Description));
            // The same property check on the stored category no longer reports a missing basis.
            Assert.DoesNotContain(loaded.ValidationResultsNoThread(new List<string> { "SuperContributionBasis" }), r => r.PrimaryCode == (int)UIValidationCode.SuperBasisNotSelected);

            // A new category whose basis has been chosen no longer asks for one.
            var another = Open<SuperannuationPayrollCategoryContext>(companyFile, UIViewType.SuperPayrollCategories);
            var chosen = Facade(another, new UISuperannuationExpensePayrollCategory(another.GetNewSuperannuationExpenseServiceContainerObject().SuperannuationPayrollCategory));
            chosen.SuperContributionBasis = SuperannuationContributionBasis.Statutory;
            Assert.DoesNotContain(chosen.ValidationResultsNoThread(new List<string> { "SuperContributionBasis" }), r => r.PrimaryCode == (int)UIValidationCode.SuperBasisNotSelected);
        }

        [Fact]
        public void WageCategoriesShowTheSystemCategoriesAndTheLumpSumEAndBackFillRules()
        {
            var companyFile = Start.SignIn("Wages");
            // The deduction context is opened only to create the wage category service. No
            // deduction is edited in this test.
            var context = Open<DeductionPayrollCategoryContext>(companyFile, UIViewType.DeductionPayrollCategory);
            var service = context.CreateService<IIntWagesPayrollCategoryService>();
            var hourly = Facade(context, new UIHourlyWagesPayrollCategory(service.GetSystemHourlyWages()));

            Assert.Equal("Base Hourly", hourly.Description);
            Assert.True(hourly.IsSystem);
            Assert.Equal((int)WagePayrollCategoryType.Hourly, hourly.WageType);
            // No employee is linked to Base Hourly in a new file. The last test shows an hourly
            // employee being added to this list.
            Assert.Empty(hourly.LinkedEmployeesDisableList);
            Assert.Equal(new[] { "PAYG Withholding" }, hourly.ExemptList.Select(e => e.Description));

            // With no back-fill year the text is empty. Setting 2024 gives "2023/2024", the year
            // before followed by the year set.
            Assert.Equal(string.Empty, hourly.BackFillYearText);
            hourly.BackFillYear = 2024;
            Assert.Equal("2023/2024", hourly.BackFillYearText);

            // Of the three cases checked, the help text shows only when the first argument is
            // false and the two STP categories differ. Passing true, or the same category twice,
            // hides it.
            Assert.False(UIHourlyWagesPayrollCategory.IsShowingLumpSumEHelpText(true, STPCategory.LumpSumE, STPCategory.Blank));
            Assert.True(UIHourlyWagesPayrollCategory.IsShowingLumpSumEHelpText(false, STPCategory.LumpSumE, STPCategory.Blank));
            Assert.False(UIHourlyWagesPayrollCategory.IsShowingLumpSumEHelpText(false, STPCategory.LumpSumE, STPCategory.LumpSumE));
        }

        [Fact]
        public void LinkingSuperannuationCategoriesKeepsOnlyLinksToStoredCategories()
        {
            var companyFile = Start.SignIn("LinkSuper");
            var superContext = Open<SuperannuationPayrollCategoryContext>(companyFile, UIViewType.SuperPayrollCategories);
            var super = Facade(superContext, new UISuperannuationExpensePayrollCategory(superContext.GetNewSuperannuationExpenseServiceContainerObject().SuperannuationPayrollCategory));
            super.CategoryName = "Salary Sacrifice";
            // The category is saved first so that it has a stored id to link to.
            Assert.Empty(PayRunTests.Save(superContext, c => ((SuperannuationPayrollCategoryContainer)c).SuperannuationPayrollCategory = super.BusinessObject));

            var context = Open<LinkSuperannuationCategoriesContext>(companyFile, UIViewType.LinkSuperannuationCategories);
            // The context creates as many empty link references as the count asks, so 0 gives none
            // and 2 gives two.
            Assert.Empty(context.GetNewSuperannuationPaymentSummaryFieldPayrollCategoryRef(0));
            var links = context.GetNewSuperannuationPaymentSummaryFieldPayrollCategoryRef(2);
            links[0].PayrollCategoryId = super.Id;
            // 99 is not the id of the category saved above. The checks below expect this link to
            // be gone after the save, both in the returned container and on reopening.
            links[1].PayrollCategoryId = 99;
            var template = context.GetContainerObject().ElectronicReportingSpecificationDataTemplate;
            foreach (var link in links)
            {
                template.SuperannuationPaymentSummaryFieldPayrollCategories.Add(link);
            }
            // The result of the save is read back from ReturnedPaymentSummaryAssistantContainer,
            // not from the template that was passed in.
            context.SaveElectronicReportingSpecDataTemplate(template);

            var returned = context.ReturnedPaymentSummaryAssistantContainer.ElectronicReportingSpecificationDataTemplate;
            Assert.Equal(new[] { super.Id }, returned.SuperannuationPaymentSummaryFieldPayrollCategories.Select(l => l.PayrollCategoryId));
            var again = Open<LinkSuperannuationCategoriesContext>(companyFile, UIViewType.LinkSuperannuationCategories);
            Assert.Equal(new[] { super.Id }, again.GetContainerObject().ElectronicReportingSpecificationDataTemplate.SuperannuationPaymentSummaryFieldPayrollCategories.Select(l => l.PayrollCategoryId));
        }

        [Fact]
        public void StatePayrollTaxRefusesARateOverAHundredAndSavesTheTaxedCategories()
        {
            var companyFile = Start.SignIn("StateTax");
            var context = Open<StatePayrollTaxContext>(companyFile, UIViewType.StatePayrollTax);
            var container = context.GetStatePayrollTaxContainer();
            // The container holds one state payroll tax entry for each of 8 states and
            // territories.
            Assert.Equal(8, container.StatePayrollTaxes.Count);
            var states = new UIStatePayrollTaxList(container.StatePayrollTaxes);
            // Facades taken from UIStatePayrollTaxList are bound with Facade before use, like
            // those built directly.
            var nsw = Facade(context, states.First(s => s.BusinessObject.State == StateAndTerritory.NSW));

            var taxable = nsw.TaxablePayrollCategories;
            Assert.Equal(new[] { "Base Salary", "Base Hourly" }, taxable.Select(t => t.Description));
            // Selecting the first row, Base Salary, has effect only once
            // SetTaxablePayrollCategories writes the edited list back into the business object.
            taxable[0].Selected = true;
            nsw.SetTaxablePayrollCategories(taxable);
            nsw.RegistrationNumber = "PT-1234";
            // 545 is over 100 and is refused with PercentageOutOfRange only. The registration
            // number set above raises no code.
            nsw.PayrollTaxRatePercentage = 545m;
            // The whole list of state entries goes into the container, so NSW is saved together
            // with the other seven.
            Assert.Equal(new[] { (int)RuleCode.PercentageOutOfRange }, PayRunTests.Save(context, c => ((StatePayrollTaxContainer)c).StatePayrollTaxes = container.StatePayrollTaxes));
            nsw.PayrollTaxRatePercentage = 5.45m;
            Assert.Empty(PayRunTests.Save(context, c => ((StatePayrollTaxContainer)c).StatePayrollTaxes = container.StatePayrollTaxes));

            var again = Open<StatePayrollTaxContext>(companyFile, UIViewType.StatePayrollTax);
            var loaded = Facade(again, new UIStatePayrollTax(again.GetStatePayrollTaxContainer().StatePayrollTaxes.First(s => s.State == StateAndTerritory.NSW)));
            Assert.Equal(5.45m, loaded.PayrollTaxRatePercentage);
            Assert.Equal("PT-1234", loaded.RegistrationNumber);
            Assert.Equal(new[] { true, false }, loaded.TaxablePayrollCategories.Select(t => t.Selected));
        }

        [Fact]
        public void SuperannuationFundNeedsANameAndASelfManagedFundItsAbnAndTheListShowsSavedFunds()
        {
            var companyFile = Start.SignIn("Funds");
            var context = Open<SuperannuationFundContext>(companyFile, UIViewType.SuperannuationFund);
            var fund = Facade(context, new UISuperannuationFund(context.GetNewContainerObject().SuperannuationFund));
            // This sign-in could not load the list of super products, and the context reports that
            // through FailedToLoadSuperProductsList.
            Assert.True(context.FailedToLoadSuperProductsList);
            fund.FundType = SuperannuationFundType.SELF_MANAGED;
            // A self-managed fund with no ABN fails InvalidSuperFundAbn on screen validation.
            Assert.Contains(fund.ValidationResults(null, false), r => r.PrimaryCode == (int)UIValidationCode.InvalidSuperFundAbn);

            // JobsTests.Save returns full results with a property name, not just codes. Single
            // shows the save reports one result, Required on Description, and nothing for the
            // missing ABN.
            var refused = JobsTests.Save(context, c => ((SuperannuationFundContainer)c).SuperannuationFund = fund.BusinessObject).Single();
            Assert.Equal(((int)RuleCode.Required, "Description"), (refused.PrimaryCode, refused.PropertyName));
            fund.Description = "Family Super Fund";
            fund.SuperProductAbn = "51824753556";
            Assert.Empty(PayRunTests.Save(context, c => ((SuperannuationFundContainer)c).SuperannuationFund = fund.BusinessObject));

            // The list context shows just the fund saved here, by description. The ABN is checked
            // through a fresh fund context by id.
            var list = Open<SuperannuationFundListContext>(companyFile, UIViewType.SuperannuationFundList);
            var funds = new UISuperannuationFundList(list.GetContainerObject().SuperannuationFunds);
            Assert.Equal(new[] { "Family Super Fund" }, funds.Select(f => f.Description));
            var again = Open<SuperannuationFundContext>(companyFile, UIViewType.SuperannuationFund);
            Assert.Equal("51824753556", again.GetContainerObject(fund.Id).SuperannuationFund.SuperProductAbn);
        }

        [Fact]
        public void EmploymentClassificationListShowsTheStoredClassifications()
        {
            var companyFile = Start.SignIn("Classifications");
            var context = Open<EmploymentClassificationListContext>(companyFile, UIViewType.EmploymentClassificationList);
            var classifications = new UIEmploymentClassificationList(context.GetContainerObject().EmploymentClassifications);
            // A new company file holds no employment classifications, so the list built from the
            // container is empty.
            Assert.Empty(classifications);
        }

        [Fact]
        public void ClosingAPayrollYearMovesThePayrollToTheNextYearOnly()
        {
            var companyFile = Start.SignIn("CloseYear");
            var context = Open<CloseAPayrollYearContext>(companyFile, UIViewType.CloseAPayrollYear);
            var year = context.GetContainerObject().PayrollSettings.CurrentYear;
            var form = Facade(context, new UICloseAPayrollYear(new ICloseAPayrollYear()));
            // The new year is entered as two digits and the facade returns the full year. With a
            // current year of 2024: 25 is entered, NewYear reads 2025, and the period runs from 1
            // July 2024 to 30 June 2025.
            form.NewYear = (year + 1) % 100;
            Assert.Equal(year + 1, form.NewYear);
            Assert.Equal(new DateTime(year, 7, 1), form.DateFrom);
            Assert.Equal(new DateTime(year + 1, 6, 30), form.DateTo);

            // Closing two years ahead throws InvalidOperationException. Only the year after the
            // current one is then closed.
            Assert.Throws<InvalidOperationException>(() => context.CloseAPayrollYear(year + 2));
            context.CloseAPayrollYear(form.NewYear);

            // After closing, the session store holds true under UserNotDismissCloseYearProcess. It
            // is read with a default of false, so only a stored true passes.
            Assert.True(((UI.Model.Caching.CompanyFileStore)companyFile.SessionStore).GetBoolean(StoreKeys.UserNotDismissCloseYearProcess, false));
            var again = Open<CloseAPayrollYearContext>(companyFile, UIViewType.CloseAPayrollYear);
            Assert.Equal(year + 1, again.GetContainerObject().PayrollSettings.CurrentYear);
        }

        [Fact]
        public void SingleTouchPayrollChecksReadinessRegistersTheCompanyAndRefusesAReportWithoutAnAbn()
        {
            var companyFile = Start.SignIn("Stp");
            var landing = Open<SingleTouchPayrollLandingContext>(companyFile, UIViewType.SingleTouchPayrollLanding);
            // A new company is not registered for Single Touch Payroll. Its readiness check
            // reports only the missing company ABN.
            Assert.False(landing.GetContainerObject().IsStpRegisteredCompany);
            Assert.Equal(new[] { (int)RuleCode.CompanyAbnMissing }, landing.DoReadinessCheck().Select(r => r.PrimaryCode));

            // Passing true as the onboarding result marks the company as registered, which the
            // next read of the container shows.
            landing.ProcessStpOnboardingResult(true);
            Assert.True(landing.GetContainerObject().IsStpRegisteredCompany);
            var check = Open<SingleTouchPayrollReadinessCheckContext>(companyFile, UIViewType.SingleTouchPayrollReadinessCheck);
            // The readiness check screen run with an empty filter record reports the same single
            // missing-ABN code.
            Assert.Equal(new[] { (int)RuleCode.CompanyAbnMissing }, check.DoFilteredReadinessCheck(StandIn.Record.Create<ISingleTouchPayrollReadinessCheckFilter>()).Select(r => r.PrimaryCode));

            var stp = Open<SingleTouchPayrollContext>(companyFile, UIViewType.SingleTouchPayroll);
            // Sending a report from a company with no ABN throws InvalidOperationException rather
            // than returning rule codes.
            Assert.Throws<InvalidOperationException>(() => stp.SendToStp(DateTime.Today, "token"));
        }

        /// <summary>
        /// Easy setup refuses a work week outside 1 to 168 hours. With a 37.5 h work week a new
        /// employee's details hold 37.5 * 52 / 12 = 162.5 h a month; paid weekly that is 37.5 h, so
        /// a pay at $40 an hour is 1500.00.
        /// </summary>
        [Fact]
        public void ANewEmployeeIsPaidForTheCompanysWorkWeek()
        {
            var companyFile = Start.SignIn("WorkWeek");
            var setup = Open<ESAPayrollContext>(companyFile, UIViewType.ESAPayroll);
            var settings = Facade(setup, new UIPayrollSettings(setup.GetNewContainerObject().PayrollSettings));
            // New payroll settings start at a 38 hour work week before any save.
            Assert.Equal(38m, settings.HoursInWorkWeek);
            settings.HoursInWorkWeek = 0m;
            Assert.Equal(new[] { (int)RuleCode.HoursOutOfRange }, PayRunTests.Save(setup, c => ((ESAPayrollContainer)c).PayrollSettings = settings.BusinessObject));
            settings.HoursInWorkWeek = 37.5m;
            Assert.Empty(PayRunTests.Save(setup, c => ((ESAPayrollContainer)c).PayrollSettings = settings.BusinessObject));
            var again = Open<ESAPayrollContext>(companyFile, UIViewType.ESAPayroll);
            // A new container read after the save carries the stored 37.5 hours, so new settings
            // pick up the last saved work week.
            Assert.Equal(37.5m, again.GetNewContainerObject().PayrollSettings.HoursInWorkWeek);
            // No card with id 42 was created here, so DeleteEmployeeCard returns false.
            Assert.False(again.DeleteEmployeeCard(42));

            var employeeId = CardsTests.SaveNewCard(companyFile, CardType.Employee, c =>
            {
                c.IsIndividual = true;
                c.LastName = "Standard";
            });
            // The card context is disposed once the employee's payroll details are saved. The pay
            // run below reads through its own context.
            using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
            {
                var card = context.GetContainerObjectByType(CardType.Employee, employeeId).Card;
                var details = Facade(context, new UIEmployee((IEmployee)card)).PayrollDetails;
                details.PayBasis = EmployeePayBasis.Hourly;
                details.PayFrequency = FrequencyOfPay.Weekly;
                details.HourlyRate = 40m;
                // The standard pay line names only the system hourly category. Its hours come from
                // the company's work week, as the pay run checks below.
                details.BusinessObject.StandardPay.Add(StandIn.Record.Create<IEmployeePayrollDetailsHourlyWagesLine>(new Dictionary<string, object>
                {
                    { "HourlyWagesPayrollCategoryId", context.CreateService<IIntWagesPayrollCategoryService>().GetSystemHourlyWages().Id },
                }));
                Assert.Empty(PayRunTests.Save(context, c =>
                {
                    ((CardContainer)c).Card = card;
                    ((CardContainer)c).EmployeePayrollDetails = details.BusinessObject;
                }));
            }

            // Filtering the pay run to weekly pay gives exactly one payment, for the only employee
            // created in this file.
            var pay = Open<UI.Model.Context.ProcessPayrollContext>(companyFile, UIViewType.ProcessPayroll).GetContainerObjectByFilter(new ProcessPayrollFilter { PaymentFrequency = FrequencyOfPay.Weekly }).EmployeePayments.Single();
            Assert.Equal(37.5m, pay.Lines.OfType<IEmployeePaymentEventHourlyWagesLine>().Single().Hours);
            Assert.Equal(1500m, pay.GrossPay);
        }

        [Fact]
        public void AnHourlyLineMovedToAnotherWageCategoryIsPricedAtThatCategorysRate()
        {
            var companyFile = Start.SignIn("HourlyLineCategory");
            // The file comes with a weekend category paid at a fixed 45.00 an hour.
            var data = ((StandInCompanyFile)((UI.Model.Facades.Common.UICompanyFile)companyFile).BusinessObject).Data;
            var weekendId = data.Save(SetType.WagesPayrollCategory, StandIn.Record.Create<IWagesPayrollCategory>(new Dictionary<string, object>
            {
                { "Description", "Weekend Rate" },
                { "WageType", WagePayrollCategoryType.Hourly },
                { "PayRate", (HourlyWagesPayRate)(int)WagesPayrollCategoryPayRateType.FixedHourlyRate },
                { "FixedHourlyPayRate", 45m },
            }));
            var employeeId = CardsTests.SaveNewCard(companyFile, CardType.Employee, c =>
            {
                c.IsIndividual = true;
                c.LastName = "Weekend";
            });
            using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
            {
                var card = context.GetContainerObjectByType(CardType.Employee, employeeId).Card;
                var details = Facade(context, new UIEmployee((IEmployee)card)).PayrollDetails;
                // The line starts on the system hourly category; the facade line below is then
                // moved off it.
                details.BusinessObject.StandardPay.Add(StandIn.Record.Create<IEmployeePayrollDetailsHourlyWagesLine>(new Dictionary<string, object>
                {
                    { "HourlyWagesPayrollCategoryId", context.CreateService<IIntWagesPayrollCategoryService>().GetSystemHourlyWages().Id },
                }));
                // The line shows its category, is moved to the weekend one and then given 8 hours:
                // 8 at 45.00 is 360.00.
                var line = details.StandardPayList.OfType<UIEmployeePayrollDetailsHourlyLine>().Single();
                Assert.Equal("Base Hourly", line.PayrollCategory.Description);
                line.PayrollCategoryId = weekendId;
                line.Hours = 8m;
                Assert.Equal(360m, line.Amount);
                Assert.Empty(PayRunTests.Save(context, c =>
                {
                    ((CardContainer)c).Card = card;
                    ((CardContainer)c).EmployeePayrollDetails = details.BusinessObject;
                }));
            }

            // The details are read back by employee through a service from another context, so the
            // check sees the stored category, hours and amount.
            var stored = Open<ESAPayrollContext>(companyFile, UIViewType.ESAPayroll).CreateService<IEmployeePayrollDetailsService>().GetEmployeePayrollDetailsByEmployee(employeeId);
            var saved = stored.StandardPay.OfType<IEmployeePayrollDetailsHourlyWagesLine>().Single();
            Assert.Equal((weekendId, (decimal?)8m, 360m), (saved.HourlyWagesPayrollCategoryId, saved.Hours, saved.Amount));
        }

        [Fact]
        public void ReviewOfReportableTransactionsLoadsForTheFilterAsked()
        {
            var companyFile = Start.SignIn("Reportable");
            var context = Open<ReviewReportableTransactionsContext>(companyFile, UIViewType.ReviewReportableTransactions);
            var filter = StandIn.Record.Create<IReviewReportableTransactionsFilter>();
            // The container returned holds the very filter instance passed in, not a copy.
            Assert.Same(filter, context.GetReportableTransactionsContainer(filter).ReviewReportableTransactionsFilter);
        }

        [Fact]
        public void EmployeePayrollDetailsWorkOutTheHourlyRateFromTheSalaryAndBack()
        {
            var companyFile = Start.SignIn("EmployeeDetails");
            var context = Open<ESAPayrollContext>(companyFile, UIViewType.ESAPayroll);
            var employeeId = CardsTests.SaveNewCard(companyFile, CardType.Employee, c =>
            {
                c.IsIndividual = true;
                c.LastName = "Salaried";
            });
            // New details from the payroll service, and those the card screen gives a new employee.
            var cards = (CardContext)companyFile.GetNewContext(UIViewType.Card);
            // The employee's container is loaded into the card context before that context is
            // asked for the employee's payroll details.
            cards.GetContainerObjectByType(CardType.Employee, employeeId);
            // The same checks run on new details from the payroll service and on those the card
            // screen gives a new employee. Both start on a salary basis with Base Salary as the
            // base wage.
            foreach (var details in new[] { Facade(context, new UIEmployeePayrollDetails(context.CreateService<IEmployeePayrollDetailsService>().GetNewItem())), Facade(cards, new UIEmployeePayrollDetails(cards.GetEmployeePayrollDetails(employeeId))) })
            {
                Assert.Equal(EmployeePayBasis.Salary, details.PayBasis);
                Assert.Equal("Base Salary", details.BaseSalaryWages.Description);

                details.AnnSalary = 52000m;
                // Setting the salary recomputes the rate as salary / 12 / HoursInWeeklyPayPeriod,
                // rounded to 4 places. With 160 hours: 52000 / 12 / 160 = 27.0833.
                Assert.Equal(Math.Round(52000m / 12m / details.HoursInWeeklyPayPeriod, 4), details.HourlyRate);
                details.HourlyRate = 30m;
                // Setting the rate works back the other way, rate × 12 × hours, rounded to 2
                // places. With 160 hours: 30 × 12 × 160 = 57600.00.
                Assert.Equal(Math.Round(30m * 12m * details.HoursInWeeklyPayPeriod, 2), details.AnnSalary);

                // With no weekly hours yet the salary is still taken; the rate is left as it was.
                details.HoursInWeeklyPayPeriod = 0m;
                details.AnnSalary = 60000m;
                // With a zero divisor the rate is left at 30, and the salary still takes the 60000
                // set.
                Assert.Equal((60000m, 30m), (details.AnnSalary, details.HourlyRate));
            }
        }

        [Fact]
        public void EmployeeSelfOnboardingChecksTheNamesEmailAndMobileAndTheEmailDrivesTheInvite()
        {
            var companyFile = Start.SignIn("Onboarding");
            var context = Open<ESAPayrollContext>(companyFile, UIViewType.ESAPayroll);
            // EmployeeId reads and writes straight through to the business object, as the set of 8
            // shows.
            var details = Facade(context, new UIEmployeeSelfOnboardingDetails(new EmployeeSelfOnboardingDetails { EmployeeId = 7 }));
            Assert.Equal(7, details.EmployeeId);
            details.EmployeeId = 8;
            Assert.Equal(8, details.BusinessObject.EmployeeId);
            // The first name is trimmed on set, to "J0hn", and is still reported invalid. The
            // empty family name and the three-digit phone number fail as well.
            details.FirstName = " J0hn ";
            details.FamilyName = "";
            details.MobilePhone = "123";
            var codes = details.ValidationResultsNoThread(new List<string> { "FirstName", "FamilyName", "MobilePhone" }).Select(r => r.PrimaryCode);
            // Both sides are sorted, so the check does not depend on the order in which validation
            // reports the three codes.
            Assert.Equal(new[] { ValidationCodes.ValueError_Invalid_FirstName, ValidationCodes.ValueError_Empty_FamilyName, ValidationCodes.ValueError_Invalid_PhoneNumber }.Select(c => (int)c).OrderBy(c => c), codes.OrderBy(c => c));
            Assert.Equal("J0hn", details.FirstName);

            // A valid email turns the invitation on, and benefits are enabled too.
            details.EmailAddress = "jo@example.com";
            Assert.True(details.InvitationEmployeeEnabled);
            Assert.True(details.IsBenefitEnabled);
            details.InvitationEmployeeEnabled = false;
            // With the invitation switched off by hand, an invalid email leaves it off and reports
            // Invalid_Email.
            details.EmailAddress = "jo@";
            Assert.False(details.InvitationEmployeeEnabled);
            Assert.Contains(details.ValidationResultsNoThread(new List<string> { "EmailAddress" }), r => r.PrimaryCode == (int)ValidationCodes.ValueError_Invalid_Email);
            // The email goes blank and then becomes valid again. That sequence turns the
            // invitation back on even though it had been switched off by hand.
            details.EmailAddress = " ";
            details.EmailAddress = "jo@example.com.au";
            Assert.True(details.InvitationEmployeeEnabled);
        }

        [Fact]
        public void EmployeePayrollDetailsSavedOnTheCardLockTheEmployeeToTheBaseWageOfTheirPayBasis()
        {
            var companyFile = Start.SignIn("EmployeeCard");
            var employeeId = CardsTests.SaveNewCard(companyFile, CardType.Employee, c =>
            {
                c.IsIndividual = true;
                c.LastName = "Nguyen";
            });
            using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
            {
                var card = context.GetContainerObjectByType(CardType.Employee, employeeId).Card;
                var details = Facade(context, new UIEmployeePayrollDetails(context.GetEmployeePayrollDetails(employeeId)));
                details.PayBasis = EmployeePayBasis.Hourly;
                // The employee is made hourly at 31.5 and saved together with the card.
                details.HourlyRate = 31.5m;
                Assert.Empty(PayRunTests.Save(context, c =>
                {
                    ((CardContainer)c).Card = card;
                    ((CardContainer)c).EmployeePayrollDetails = details.BusinessObject;
                }));
            }

            var categories = Open<DeductionPayrollCategoryContext>(companyFile, UIViewType.DeductionPayrollCategory);
            var wages = categories.CreateService<IIntWagesPayrollCategoryService>();
            // Saving an hourly employee puts their id on the system hourly category's
            // LinkedEmployeesDisableList. The salary category's list stays empty.
            Assert.Equal(new[] { employeeId }, Facade(categories, new UIHourlyWagesPayrollCategory(wages.GetSystemHourlyWages())).LinkedEmployeesDisableList);
            Assert.Empty(Facade(categories, new UIHourlyWagesPayrollCategory(wages.GetSystemSalaryWages())).LinkedEmployeesDisableList);
            var stored = categories.CreateService<IEmployeePayrollDetailsService>().GetEmployeePayrollDetailsByEmployee(employeeId);
            Assert.Equal(31.5m, stored.HourlyRate);

            // Deleting the saved employee returns true. Their payroll details can then no longer
            // be read, and Base Hourly lists no linked employee again.
            Assert.True(Open<ESAPayrollContext>(companyFile, UIViewType.ESAPayroll).DeleteEmployeeCard(employeeId));
            Assert.Null(categories.CreateService<IEmployeePayrollDetailsService>().GetEmployeePayrollDetailsByEmployee(employeeId));
            Assert.Empty(Facade(categories, new UIHourlyWagesPayrollCategory(wages.GetSystemHourlyWages())).LinkedEmployeesDisableList);
        }
    }
}
