// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// An export of the records dated between two dates.
    /// </summary>
    public interface IExportDateCriteria : IExportCriteria
    {
        DateTime? FromDate { get; set; }

        DateTime? ToDate { get; set; }
    }
}
