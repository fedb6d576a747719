// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PayRunTemplateReferenceDataContainer
    {
        public IPayRunReferenceDataContainer ReferenceDataContainer { get; set; }
        public IPayRun PayRun { get; set; }
        public IList<ITimesheetEntryCalculationProjection> UnprocessedTimesheets { get; set; }
    }
}
