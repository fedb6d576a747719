// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ITaxCodePair : IBusinessObject
    {
        int PrimaryTaxCodeId { get; set; }
        int SecondaryTaxCodeId { get; set; }
    }
}
