// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Configuration
{
    public interface IProductProfile
    {
        ComplianceRegion ComplianceRegion { get; }

        ProductCode ProductCode { get; }

        ProductLevel Level { get; }
    }
}
