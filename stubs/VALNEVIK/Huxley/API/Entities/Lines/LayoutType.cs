// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public enum LayoutType
    {
        Advance,
        Basic,
        Item,
        Miscellaneous,
        Professional,
        Service,
        Services,
        Items,
        TimeBilling,
        Time,
        NotSpecified,
        ExtendedService,
    }
}
