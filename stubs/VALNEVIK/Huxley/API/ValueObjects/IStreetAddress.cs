// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.ValueObjects
{
    public interface IStreetAddress
    {
        string Street { get; }
        string City { get; }
        string State { get; }
        string PostalCode { get; }
        string Country { get; }
    }
}
