// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.ApplicationServices.Container;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IEmployeePayrollDetails : IAggregateRoot
    {
        int? TaxTableId { get; set; }
        string OriginCountry { get; set; }
        decimal WithholdingVariationRate { get; set; }
        decimal TotalRebates { get; set; }
        decimal ExtraTax { get; set; }
        decimal BillingRate { get; set; }
        decimal CostPerHour { get; set; }
        int? CategoryId { get; set; }
        int EmployeeId { get; set; }
        StpEmploymentBasis StpEmploymentBasis { get; set; }
        DateTime? DateOfBirth { get; set; }
        Gender EmployeeGender { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? TerminationDate { get; set; }
        EmploymentType EmploymentBasis { get; set; }
        EmploymentCategory EmploymentCategory { get; set; }
        EmploymentStatus Status { get; set; }
        PaySlipDeliveryOptions PaySlipDelivery { get; set; }
        string PaySlipEmail { get; set; }
        EmployeePayBasis PayBasis { get; set; }
        decimal AnnualSalary { get; set; }
        decimal HourlyRate { get; set; }
        FrequencyOfPay PayFrequency { get; set; }
        decimal WeeklyPayPeriodHours { get; set; }
        int WagesExpenseAccountId { get; set; }
        int? SuperannuationFundId { get; set; }
        string Memo { get; set; }
        string SuperannuationFundMembershipNumber { get; set; }
        IList<IEmployeePayrollDetailsLineBase> StandardPay { get; set; }
        IList<IEmployeePayrollDetailsEntitlementAccrual> EntitlementAccruals { get; set; }
        IncomeStreamOptions? IncomeStream { get; set; }
        string TaxFileNumber { get; set; }

        IEmployeeTerminationDetails TerminationDetails { get; }
        int? EmploymentClassificationId { get; set; }
    }
}
