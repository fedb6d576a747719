// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICardRegister : IBusinessObject
    {
        int CardId { get; }
        int Year { get; }
        int Month { get; }
        IRegister Register { get; }
    }
}
