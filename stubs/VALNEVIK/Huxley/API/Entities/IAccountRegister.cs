// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IAccountRegister : IBusinessObject
    {
        IMutableAmount Activity { get; }
        IMutableAmount Adjustment { get; }
        int AccountId { get; }
        int Year { get; }
        int Month { get; }
        IAccountRegister Register { get; }
    }
}
