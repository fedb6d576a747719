// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Base of the stand-in container services of the accounts part: it loads a container (for a
    /// stored record, a new one or the whole screen), checks the records a container carries
    /// against the business rules and stores them.
    /// </summary>
    public abstract class AccountsContainerService<T> : StandInService where T : class, IObjectContainer
    {
        protected AccountsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<T> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, Load(null));
        }

        public ICompositeObject<T> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return Composite(objectSetVersions, Load(id));
        }

        public ICompositeObject<T> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, Load(0));
        }

        /// <summary>
        /// Checks and stores; false, with the findings, when a rule stops the save.
        /// </summary>
        public bool ProcessContainer(T container, out IEnumerable<IValidationResult> warnings)
        {
            var results = Validate(container);
            warnings = results;
            if (AccountsRules.HasErrors(results))
            {
                return false;
            }
            Save(container);
            return true;
        }

        /// <summary>
        /// Stores what the rules allow; a container that breaks a rule is refused.
        /// </summary>
        public void ProcessContainer(T container)
        {
            var results = Validate(container);
            if (AccountsRules.HasErrors(results))
            {
                throw new HuxleyApplicationException(ExceptionCodes.UISomeError, "The record breaks a business rule and was not saved.");
            }
            Save(container);
        }

        protected ICompositeObject<T> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, T container)
        {
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }

        /// <summary>
        /// The container: for the stored record with the id, for a new record (id 0), or for the
        /// screen as a whole (null).
        /// </summary>
        protected abstract T Load(int? id);

        /// <summary>
        /// The records of the container the rules check.
        /// </summary>
        protected virtual IEnumerable<object> RecordsOf(T container)
        {
            return Enumerable.Empty<object>();
        }

        protected virtual void Save(T container)
        {
        }

        protected List<IValidationResult> Validate(T container)
        {
            return RecordsOf(container).Where(r => r != null).SelectMany(r => AccountsRules.Validate(Data, r)).ToList();
        }
    }
}
