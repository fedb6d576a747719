// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// One activity slip; saving checks the slip's rules and stores it.
    /// </summary>
    public class ActivitySlipContainerService : StandInService, IActivitySlipContainerService
    {
        public ActivitySlipContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        private ActivitySlipService Slips => new ActivitySlipService(CompanyFile);

        public ICompositeObject<IActivitySlipContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IActivitySlipContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var slip = Slips.GetItemById(id);
            return slip == null ? null : CompositeBuilder.Build<IActivitySlipContainer>(CompanyFile, objectSetVersions, new ActivitySlipContainer { ActivitySlip = slip }, false, out _);
        }

        public ICompositeObject<IActivitySlipContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return CompositeBuilder.Build<IActivitySlipContainer>(CompanyFile, objectSetVersions, new ActivitySlipContainer { ActivitySlip = Slips.GetNewItem() }, false, out _);
        }

        public bool ProcessContainer(IActivitySlipContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Slips.Validate(container.ActivitySlip).ToList();
            if (warnings.Any())
            {
                return false;
            }
            Slips.Save(container.ActivitySlip);
            return true;
        }

        public void ProcessContainer(IActivitySlipContainer container)
        {
            StopOnError(Slips.Validate(container.ActivitySlip));
            Slips.Save(container.ActivitySlip);
        }
    }
}
