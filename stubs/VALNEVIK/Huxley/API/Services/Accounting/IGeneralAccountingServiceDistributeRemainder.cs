// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface IGeneralAccountingServiceDistributeRemainder : IServiceBase
    {
        /// <summary>
        /// Spreads the rounding left over from converting foreign amounts over the event's lines.
        /// </summary>
        void DistributeRemainders(IGeneralAccountingEvent generalAccountingEvent);
    }
}
