// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Configuration
{
    public enum ComplianceRegion
    {
        None,
        AU,
        Australia = AU,
        NZ,
        NewZealand = NZ,
        UAE,
        Evvezo,
        SouthAfrica,
    }
}
