// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Base of the stand-in container services: a container is built from the stored records
    /// (with the cached sets the caller holds an old version of) and saving a container checks it
    /// and stores its records. A container with errors is not stored.
    /// </summary>
    public abstract class StandInContainerService<TContainer> : StandInValidatingService
        where TContainer : class, IObjectContainer
    {
        protected StandInContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<TContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Compose(objectSetVersions, Load(null));
        }

        public ICompositeObject<TContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return Compose(objectSetVersions, Load(id));
        }

        public ICompositeObject<TContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Compose(objectSetVersions, LoadNew());
        }

        /// <summary>
        /// Stores the container when it has no errors; false with the findings otherwise.
        /// </summary>
        public bool ProcessContainer(TContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var results = Validate(container).ToList();
            warnings = results;
            if (results.Any())
            {
                return false;
            }
            Save(container);
            return true;
        }

        /// <summary>
        /// Stores the container once the caller has seen its warnings; errors still stop it.
        /// </summary>
        public void ProcessContainer(TContainer container)
        {
            StopOnError(Validate(container));
            Save(container);
        }

        /// <summary>
        /// The container for the stored record with the id, or for the company's current one when
        /// id is null; null when there is no such record.
        /// </summary>
        protected abstract TContainer Load(int? id);

        /// <summary>
        /// A container for a new record.
        /// </summary>
        protected virtual TContainer LoadNew()
        {
            return Load(null);
        }

        protected abstract void Save(TContainer container);

        protected ICompositeObject<TContainer> Compose(IEnumerable<IObjectSetVersion> objectSetVersions, TContainer container)
        {
            return container == null ? null : CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
