// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Closing a payroll year: the payroll settings move on to the new year, which must be the
    /// year after the current one; the pay history of the closed year stays with its year.
    /// </summary>
    public class CloseAPayrollYearContainerService : StandInService, ICloseAPayrollYearContainerService
    {
        public CloseAPayrollYearContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ICloseAPayrollYearContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = Record.Create<ICloseAPayrollYearContainer>(new Dictionary<string, object>
            {
                { nameof(ICloseAPayrollYearContainer.PayrollSettings), Data.Single<IPayrollSettings>(SetType.PayrollSettings) },
            });
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }

        /// <summary>
        /// Refuses (with an exception, as the service does) any year other than the next one.
        /// </summary>
        public void CloseAPayrollYear(int newYear)
        {
            var settings = Data.Single<IPayrollSettings>(SetType.PayrollSettings);
            if (newYear != settings.CurrentYear + 1)
            {
                throw new System.InvalidOperationException($"Payroll year {settings.CurrentYear} can only be closed into {settings.CurrentYear + 1}, not {newYear}.");
            }
            settings.CurrentYear = newYear;
            Data.Save(SetType.PayrollSettings, settings);
        }
    }
}
