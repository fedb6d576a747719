// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum CardType
    {
        Bank,
        Customer,
        Employee,
        Supplier,
        ClientCash,
        B2BSupplier,
        Club,
    }
}
