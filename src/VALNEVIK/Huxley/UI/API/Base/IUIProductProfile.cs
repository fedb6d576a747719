using VALNEVIK.Huxley.API.Configuration;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The product a company file runs as: its region and product code.
    /// </summary>
    public interface IUIProductProfile : IUIObject
    {
        ComplianceRegion ComplianceRegion { get; }

        ProductCode ProductCode { get; }
    }
}
