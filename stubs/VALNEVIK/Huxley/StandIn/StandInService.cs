// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.Base;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Base of the stand-in services: the company file they answer for and its records. The UI
    /// model takes every service made for a company file as an IService.
    /// </summary>
    public abstract class StandInService : IService
    {
        protected StandInService(StandInCompanyFile companyFile)
        {
            CompanyFile = companyFile;
        }

        protected StandInCompanyFile CompanyFile { get; }

        protected CompanyFileData Data => CompanyFile.Data;

        /// <summary>
        /// The one rule for a save the caller makes without the checks: where the checks find an
        /// error nothing is stored and the save stops with an exception carrying the findings.
        /// </summary>
        protected static void StopOnError(IEnumerable<IValidationResult> results)
        {
            var errors = results.Where(r => r.Severity == Severity.Error).ToList();
            if (errors.Any())
            {
                throw new HuxleyApplicationException(ExceptionCodes.UISomeError, "The record breaks a business rule and was not saved.",
                    errors.Select(r => r.PropertyName + " " + r.PrimaryCode).ToArray());
            }
        }
    }
}
