// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// An export of cards by identifiers, dated between two dates.
    /// </summary>
    public interface IExportIdentifierCriteria : IExportCriteria
    {
        DateTime? FromDate { get; set; }

        DateTime? ToDate { get; set; }

        string Identifiers { get; set; }
    }
}
