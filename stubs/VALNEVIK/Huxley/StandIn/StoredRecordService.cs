// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Hands out the stored records of one set by id.
    /// </summary>
    public abstract class StoredRecordService<T> : StandInService where T : class, IBusinessObject
    {
        protected StoredRecordService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected abstract SetType Set { get; }

        public T GetItemById(int id)
        {
            return Data.Get<T>(Set, id);
        }
    }
}
