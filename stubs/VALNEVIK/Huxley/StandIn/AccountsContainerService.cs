// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Base of the stand-in container services of the accounts screens: a container for a stored
    /// record, a new one (id 0) or the whole screen (null), whose records are checked against the
    /// accounts business rules.
    /// </summary>
    public abstract class AccountsContainerService<T> : StandInContainerService<T> where T : class, IObjectContainer
    {
        protected AccountsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override T LoadNew()
        {
            return Load(0);
        }

        /// <summary>
        /// The records of the container the rules check.
        /// </summary>
        protected virtual IEnumerable<object> RecordsOf(T container)
        {
            return Enumerable.Empty<object>();
        }

        protected override void Save(T container)
        {
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var container = entity as T;
            return container == null
                ? Enumerable.Empty<IValidationResult>()
                : RecordsOf(container).Where(r => r != null).SelectMany(r => AccountsRules.Validate(Data, r));
        }
    }
}
