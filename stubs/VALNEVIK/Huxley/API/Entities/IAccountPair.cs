// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IAccountPair : IBusinessObject
    {
        int PrimaryAccountId { get; set; }
        int SecondaryAccountId { get; set; }
    }
}
