// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface IJournalService : IServiceBase
    {
        /// <summary>
        /// The business event a journal transaction was posted by.
        /// </summary>
        IBusinessEventBase GetBusinessEvent(IJournalTransaction journalTransaction);
    }
}
