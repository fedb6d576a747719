// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// An export of cards by identifiers, postcode and custom list values.
    /// </summary>
    public interface IExportCardCriteria : IExportCriteria
    {
        string Identifiers { get; set; }

        string Postcode { get; set; }

        int CustomListValue1 { get; set; }

        int CustomListValue2 { get; set; }

        int CustomListValue3 { get; set; }
    }
}
