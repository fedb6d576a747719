// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The slips one card entered between two dates, by date; saving checks and stores each.
    /// </summary>
    public class MultipleActivitySlipContainerService : StandInService, IMultipleActivitySlipContainerService
    {
        public MultipleActivitySlipContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        private ActivitySlipService Slips => new ActivitySlipService(CompanyFile);

        public ICompositeObject<IMultipleActivitySlipContainer> GetCompositeOject(IEnumerable<IObjectSetVersion> objectSetVersions, int cardId, DateTime dateFrom, DateTime dateTo)
        {
            var slips = Data.List<IActivitySlip>(SetType.ActivitySlip)
                .Where(s => s.ProviderCardId == cardId && s.Date.Date >= dateFrom.Date && s.Date.Date <= dateTo.Date)
                .OrderBy(s => s.Date).ThenBy(s => s.Id)
                .ToList();
            return Build(objectSetVersions, slips);
        }

        public ICompositeObject<IMultipleActivitySlipContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IMultipleActivitySlipContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var slip = Slips.GetItemById(id);
            return slip == null ? null : Build(objectSetVersions, new List<IActivitySlip> { slip });
        }

        public ICompositeObject<IMultipleActivitySlipContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Build(objectSetVersions, new List<IActivitySlip>());
        }

        private ICompositeObject<IMultipleActivitySlipContainer> Build(IEnumerable<IObjectSetVersion> objectSetVersions, List<IActivitySlip> slips)
        {
            return CompositeBuilder.Build<IMultipleActivitySlipContainer>(CompanyFile, objectSetVersions, new MultipleActivitySlipContainer { ActivitySlips = slips }, false, out _);
        }

        public bool ProcessContainer(IMultipleActivitySlipContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Validate(container);
            if (warnings.Any())
            {
                return false;
            }
            Save(container);
            return true;
        }

        public void ProcessContainer(IMultipleActivitySlipContainer container)
        {
            StopOnError(Validate(container));
            Save(container);
        }

        private List<IValidationResult> Validate(IMultipleActivitySlipContainer container)
        {
            return (container.ActivitySlips ?? Enumerable.Empty<IActivitySlip>()).SelectMany(Slips.Validate).ToList();
        }

        private void Save(IMultipleActivitySlipContainer container)
        {
            foreach (var slip in container.ActivitySlips ?? Enumerable.Empty<IActivitySlip>())
            {
                Slips.Save(slip);
            }
        }
    }
}
