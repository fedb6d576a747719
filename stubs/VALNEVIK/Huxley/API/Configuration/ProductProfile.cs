// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Configuration
{
    /// <summary>
    /// A product profile holding what is set on it; a new one holds the defaults.
    /// </summary>
    public class ProductProfile : IProductProfile
    {
        public ComplianceRegion ComplianceRegion { get; set; }

        public ProductCode ProductCode { get; set; }

        public ProductLevel Level { get; set; }
    }
}
