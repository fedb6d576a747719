// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public enum StateAndTerritory
    {
        None,
        ACT,
        NSW,
        NT,
        QLD,
        SA,
        TAS,
        VIC,
        WA,
    }
}
