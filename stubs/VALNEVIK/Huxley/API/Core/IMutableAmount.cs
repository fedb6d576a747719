// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    public interface IMutableAmount : IAmount
    {
        new decimal Value { get; set; }
    }
}
