// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum CardType
    {
        Bank,
        ClientCash,
        Customer,
        Employee,
        Supplier,
        B2BSupplier,
        Club,
    }
}
