// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Base of the services of one template kind: the stored templates of recurring transactions.
    /// </summary>
    public abstract class RecurringTemplateService<T> : StandInValidatingService where T : class, IAggregateRoot
    {
        protected RecurringTemplateService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public T GetItemById(int id)
        {
            return Data.Get<T>(SetType.RecurringTemplate, id);
        }
    }
}
