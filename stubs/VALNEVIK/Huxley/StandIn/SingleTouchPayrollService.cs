// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Single touch payroll: whether the company is registered for it, the readiness check of
    /// the company and employee records, and reporting to the tax office. The tax office is a
    /// stand-in on this machine: it takes a report from a registered company and keeps it, with
    /// the date, in the company file.
    /// </summary>
    public class SingleTouchPayrollService : StandInService, ISingleTouchPayrollContainerService, IProcessEmployeePaymentsContainerService
    {
        public const string IsStpRegisteredCompanyProperty = "IsStpRegisteredCompany";

        public const string StpReportsProperty = "StpReports";

        public SingleTouchPayrollService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ISingleTouchPayrollContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new SingleTouchPayrollContainer { IsStpRegisteredCompany = IsRegistered };
            return CompositeBuilder.Build<ISingleTouchPayrollContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public ICompositeObject<ISingleTouchPayrollContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id) => GetCompositeObject(objectSetVersions);

        public ICompositeObject<ISingleTouchPayrollContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions) => GetCompositeObject(objectSetVersions);

        public void UpdateIsStpRegisteredCompanyPropertyService(bool isStpRegisteredCompany)
        {
            Data.SetProperty(IsStpRegisteredCompanyProperty, isStpRegisteredCompany);
        }

        /// <summary>
        /// The company needs its business number; each employee a tax file number (a warning).
        /// </summary>
        public IEnumerable<IValidationResult> GetValidationResults(ISingleTouchPayrollContainer container)
        {
            var results = new List<IValidationResult>();
            var company = Data.Single<ICompany>(SetType.Company);
            if (company != null && string.IsNullOrWhiteSpace(company.ABN))
            {
                results.Add(ValidationFinding.Error(company, nameof(ICompany.ABN), RuleCode.CompanyAbnMissing));
            }
            foreach (var details in Data.List<IEmployeePayrollDetails>(SetType.EmployeePayrollDetailsItem).Where(d => string.IsNullOrWhiteSpace(d.TaxFileNumber)))
            {
                results.Add(ValidationFinding.Warning(details, nameof(IEmployeePayrollDetails.TaxFileNumber), RuleCode.EmployeeTaxFileNumberMissing));
            }
            return results;
        }

        /// <summary>
        /// Reports to the tax office; a company that is not registered, or whose records fail the
        /// readiness check, is refused.
        /// </summary>
        public bool ProcessContainer(ISingleTouchPayrollContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var results = GetValidationResults(container).Where(r => r.Severity == Severity.Error).ToList();
            if (!IsRegistered)
            {
                results.Add(ValidationFinding.Error(container, nameof(ISingleTouchPayrollContainer.IsStpRegisteredCompany), RuleCode.NotRegisteredForStp));
            }
            warnings = results;
            if (results.Any())
            {
                return false;
            }
            Report(container.DateOccurred);
            return true;
        }

        public void ProcessContainer(ISingleTouchPayrollContainer container)
        {
            if (!ProcessContainer(container, out var results))
            {
                throw new InvalidOperationException("The tax office refused the report: " + string.Join(", ", results.Select(r => r.PrimaryCode)));
            }
        }

        /// <summary>
        /// Sends every pay event not yet reported, as one report dated today.
        /// </summary>
        public API.ApplicationServices.Container.IProcessEmployeePaymentsResult ProcessEmployeePayments(API.ApplicationServices.Container.ProcessEmployeePaymentsContainer container) => PayRunProcessing.ProcessEmployeePayments(Data, container);

        public API.DTO.ISingleTouchPayrollDataValidationResult ProcessPayRunDataValidation(API.ApplicationServices.Container.ProcessEmployeePaymentsContainer container) => PayRunProcessing.ProcessPayRunDataValidation(Data, container);

        public ISendAllPayEventsContainerResult ProcessSendAllPayEvents(SendAllPayEventsContainer container)
        {
            var sent = ProcessContainer(new SingleTouchPayrollContainer { DateOccurred = DateTime.Today, AuthToken = container.AuthToken }, out _);
            return Record.Create<ISendAllPayEventsContainerResult>(new Dictionary<string, object> { { "IsSuccessful", sent } });
        }

        private bool IsRegistered => Data.GetProperty(IsStpRegisteredCompanyProperty) as bool? ?? false;

        private void Report(DateTime dateOccurred)
        {
            var reports = Data.GetProperty(StpReportsProperty) as List<DateTime> ?? new List<DateTime>();
            reports.Add(dateOccurred);
            Data.SetProperty(StpReportsProperty, reports);
        }
    }
}
