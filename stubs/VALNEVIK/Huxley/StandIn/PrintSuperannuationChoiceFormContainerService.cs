// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The superannuation choice form screen: the employees with payroll details with their super fund and membership number. Nothing is stored.
    /// </summary>
    public class PrintSuperannuationChoiceFormContainerService : StandInContainerService<IPrintSuperannuationChoiceFormContainer>, IPrintSuperannuationChoiceFormContainerService
    {
        public PrintSuperannuationChoiceFormContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IPrintSuperannuationChoiceFormContainer Load(int? id)
        {
            var container = new PrintSuperannuationChoiceFormContainer();
            var company = Data.List<ICompany>(SetType.Company).FirstOrDefault();
            foreach (var details in Data.List<IEmployeePayrollDetails>(SetType.EmployeePayrollDetailsItem))
            {
                var employeeId = PayRunCalculation.EmployeeOf(details);
                var fund = details.SuperannuationFundId.HasValue ? Data.Get<ISuperannuationFund>(SetType.SuperannuationFund, details.SuperannuationFundId.Value) : null;
                container.Employees.Add(Record.Create<IEmployeeSuperFundSummary>(new Dictionary<string, object>
                {
                    { "Id", employeeId },
                    { nameof(IEmployeeSuperFundSummary.EmployeeName), Data.Get<ICard>(CardService.Cards, employeeId)?.Name },
                    { nameof(IEmployeeSuperFundSummary.CardId), Data.Get<ICard>(CardService.Cards, employeeId)?.Identifier },
                    { nameof(IEmployeeSuperFundSummary.TFN), details.TaxFileNumber },
                    { nameof(IEmployeeSuperFundSummary.SuperFundId), details.SuperannuationFundId },
                    { nameof(IEmployeeSuperFundSummary.SuperFundName), fund?.Description },
                    { nameof(IEmployeeSuperFundSummary.SuperFundNum), details.SuperannuationFundMembershipNumber },
                    { nameof(IEmployeeSuperFundSummary.CompanyName), company?.CompanyName },
                }));
            }
            return container;
        }

        protected override void Save(IPrintSuperannuationChoiceFormContainer container)
        {
        }
    }
}
