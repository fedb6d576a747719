// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The payroll steps of the easy set-up assistant: the payroll settings (the current payroll
    /// year and the hours of a work week, 1 to 168) and removing an employee card with its
    /// payroll details.
    /// </summary>
    public class ESAPayrollContainerService : StandInService, IESAPayrollContainerService
    {
        public ESAPayrollContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IESAPayrollContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new ESAPayrollContainer
            {
                PayrollSettings = Data.Single<IPayrollSettings>(SetType.PayrollSettings),
                CompanyPreferenceRules = new List<IBusinessRuleDescriptor>(),
                DefaultAccountsRules = new List<IBusinessRuleDescriptor>(),
            };
            return CompositeBuilder.Build<IESAPayrollContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public ICompositeObject<IESAPayrollContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id) => GetCompositeObject(objectSetVersions);

        public ICompositeObject<IESAPayrollContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions) => GetCompositeObject(objectSetVersions);

        public bool ProcessContainer(IESAPayrollContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var results = Validate(container.PayrollSettings);
            warnings = results;
            if (results.Any())
            {
                return false;
            }
            Data.Save(SetType.PayrollSettings, container.PayrollSettings);
            return true;
        }

        public void ProcessContainer(IESAPayrollContainer container)
        {
            if (!Validate(container.PayrollSettings).Any())
            {
                Data.Save(SetType.PayrollSettings, container.PayrollSettings);
            }
        }

        /// <summary>
        /// True when the employee card was stored and is now removed, with its payroll details.
        /// </summary>
        public bool DeleteEmployeeCard(int cardId)
        {
            foreach (var details in Data.List<IEmployeePayrollDetails>(SetType.EmployeePayrollDetailsItem).Where(d => d.EmployeeId == cardId || Record.Get<int>(d, "CardId") == cardId))
            {
                Data.Delete(SetType.EmployeePayrollDetailsItem, details.Id);
            }
            var card = Data.Get<ICard>(CardService.Cards, cardId);
            return card != null && card.Type == CardType.Employee && Data.Delete(CardService.Cards, cardId);
        }

        private IList<IValidationResult> Validate(IPayrollSettings settings)
        {
            var results = new List<IValidationResult>();
            if (settings == null)
            {
                return results;
            }
            if (settings.HoursInWorkWeek <= 0m || settings.HoursInWorkWeek > 168m)
            {
                // The settings screen maps no property to the hours, so the finding is about the
                // settings as a whole.
                results.Add(ValidationFinding.Error(settings, string.Empty, RuleCode.HoursOutOfRange));
            }
            return results;
        }
    }
}
