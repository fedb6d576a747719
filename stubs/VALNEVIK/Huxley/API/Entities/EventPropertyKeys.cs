// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// Keys of the values a business event keeps in its Properties bag.
    /// </summary>
    public static class EventPropertyKeys
    {
        public const string CreatedByScreen = "CreatedByScreen";
        public const string IsTaxInclusiveOnScreen = "IsTaxInclusiveOnScreen";
        public const string MigratedForeignGJ = "MigratedForeignGJ";
    }
}
