/*
 * Tests the pay-run screen facades. Each test signs in to its own company file, starts a weekly
 * pay run through a process payroll context, and wraps the business objects the context holds in
 * UI facades. It then checks their validation results and derived values. In the template test the
 * run is filtered to one employee and templates are rebuilt before the single template is read.
 * That facade gets its context and reference data before its lines or net amount are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Context.ARLive;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// The pay-run screen's own facades over the pay run a process payroll context starts.
    /// </summary>
    public class PayRunFacadesTests
    {
        [Fact]
        public void PayRunWarnsOnTaxTableYearAndLeaveInAdvanceIsCappedByFrequency()
        {
            var companyFile = Start.SignIn("PayRunFacades");
            var parameters = PayRunTests.WeeklyPayRun();
            // A fresh leave-in-advance object is set before the run starts, so the parameters
            // facade further down has one to wrap.
            parameters.LeaveInAdvance = ARLiveDynamicType<IPayRunLeaveInAdvance>.NewInstance();
            var context = (ProcessPayrollContext)companyFile.GetNewContext(UIViewType.ARLiveProcessPayroll);
            context.StartPayRun(parameters, new List<ITimesheetEntryCalculationProjection>());

            var payRun = new UIPayRun(context.GetContainerObject().PayRun);
            // 30 June gives no result and 1 July gives the year mismatch, so the check's edge for
            // this run falls between those two days.
            payRun.TaxTableRevisionDate = new DateTime(2026, 6, 30);
            Assert.Empty(payRun.ValidationResults());
            payRun.TaxTableRevisionDate = new DateTime(2026, 7, 1);
            Assert.Contains(payRun.ValidationResults(), r => r.PrimaryCode == (int)ValidationCodes.PayrunTaxTableYearMismatch);

            var leave = new UIPayRunParameters(parameters).LeaveInAdvance;
            Assert.Equal("Weeks of leave in advance:", leave.LeaveInAdvanceText);
            // The weekly run makes the label read in weeks: 52 is accepted and 53 is refused as
            // more than a weekly pay period allows.
            leave.LeaveInAdvancePeriod = 52;
            Assert.Empty(leave.ValidationResults());
            leave.LeaveInAdvancePeriod = 53;
            Assert.Contains(leave.ValidationResults(), r => r.PrimaryCode == (int)UIValidationCode.PayRunLeaveInAdvance_InvalidNumberExceedsWeeklyPayPeriod);
        }

        [Fact]
        public void PayTemplateNamesItsLinesByCategoryTakesEditedHoursAndWantsStatementTextForElectronicPay()
        {
            var companyFile = Start.SignIn("PayTemplateFacade");
            var employeeId = PayRunTests.Employee(companyFile, "Template", "template@example.com");
            var parameters = PayRunTests.WeeklyPayRun();
            parameters.Filter.EmployeeIds = new List<int> { employeeId };
            var context = (ProcessPayrollContext)companyFile.GetNewContext(UIViewType.ARLiveProcessPayroll);
            context.StartPayRun(parameters, new List<ITimesheetEntryCalculationProjection>());
            // The filter names one employee, so Single below expects exactly one rebuilt template
            // in the container.
            context.RebuildEmployeePayrollTemplates();
            var container = context.GetContainerObject();
            var templates = (PayEmployeeTemplateContext)companyFile.GetNewContext(UIViewType.ARLivePayEmployeeTemplate);
            var template = new UIEmployeePaymentTemplate(container.EmployeePaymentTemplates.Single());
            template.SetContext(templates);
            template.SetReferenceDataContainer(container.ReferenceDataContainer);

            var lines = template.PaymentTemplateLines;
            Assert.Equal("PAYG Withholding", lines.OfType<UIEmployeePaymentTemplateTaxLine>().Single().Description);
            Assert.Equal(798m, template.NetAmount);
            var hourly = lines.OfType<UIEmployeePaymentTemplateHourlyWagesLine>().Single();
            // Setting Hours alone is not enough. CalculateHours on the template context
            // recalculates from the pay run, reference data, template and hourly line, and that
            // lifts net pay from 798 to 840.
            hourly.Hours = 40m;
            templates.CalculateHours(container.PayRun, container.ReferenceDataContainer, template.BusinessObject, (IEmployeePaymentTemplateHourlyLine)hourly.BusinessObject);
            Assert.Equal(840m, template.NetAmount);

            // Electronic payment makes statement text required. Once it is set, no result names
            // the StatementText property.
            template.PaymentMethod = PaymentMethodEmployee.ElectronicPayment;
            Assert.Contains(template.ValidationResults(), r => r.PrimaryCode == (int)ValidationCodePayroll.PayrollPaymentTemplateMissingStatementText);
            template.StatementText = "Pay 1";
            Assert.DoesNotContain(template.ValidationResults(), r => r.PropertyName == "StatementText");
        }
    }
}
