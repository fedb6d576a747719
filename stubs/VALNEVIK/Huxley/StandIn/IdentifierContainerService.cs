// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.IAPI.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The identifiers (tags) cards can carry, with the labels given to them.
    /// </summary>
    public class IdentifierContainerService : StandInService, IIdentifierContainerService
    {
        public IdentifierContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IIdentifierContainer> GetIdentifierContainerObject()
        {
            return GetCompositeObject(null);
        }

        public ICompositeObject<IIdentifierContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new IdentifierContainer { Tags = Data.List<ITag>(SetType.Tag).OrderBy(t => t.Name).ToList() };
            return CompositeBuilder.Build<IIdentifierContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        /// <summary>
        /// The identifiers are one fixed set, whatever the id.
        /// </summary>
        public ICompositeObject<IIdentifierContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetCompositeObject(objectSetVersions);
        }

        public ICompositeObject<IIdentifierContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObject(objectSetVersions);
        }

        public bool ProcessContainer(IIdentifierContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            ProcessContainer(container);
            return true;
        }

        /// <summary>
        /// Stores the labels of the stored identifiers the container holds.
        /// </summary>
        public void ProcessContainer(IIdentifierContainer container)
        {
            foreach (var tag in container.Tags ?? Enumerable.Empty<ITag>())
            {
                var stored = Data.Get<ITag>(SetType.Tag, tag.Id);
                if (stored != null)
                {
                    stored.Label = tag.Label;
                    Data.Save(SetType.Tag, stored);
                }
            }
        }
    }
}
