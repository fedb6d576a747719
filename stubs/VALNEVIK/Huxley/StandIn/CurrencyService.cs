// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored currencies by id.
    /// </summary>
    public class CurrencyService : StoredRecordService<ICurrency>, IIntCurrencyService
    {
        public CurrencyService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override SetType Set => SetType.CurrencySetSet;
    }
}
