// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface IGeneralAccountingService : IBusinessObjectService<IGeneralAccountingEvent>
    {
        /// <summary>
        /// A new empty line of a general journal entry.
        /// </summary>
        IGeneralAccountingEventLine GetLine();
    }
}
