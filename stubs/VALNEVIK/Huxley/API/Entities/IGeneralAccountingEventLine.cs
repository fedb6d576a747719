// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IGeneralAccountingEventLine : IBusinessObject
    {
        int? AccountId { get; set; }
        IMutableAmount Amount { get; }
        decimal? AmountForeign { get; set; }
        string Description { get; set; }
        bool IsCredit { get; set; }
        int? JobId { get; set; }
        ITaxTransaction TaxTransaction { get; set; }
    }
}
