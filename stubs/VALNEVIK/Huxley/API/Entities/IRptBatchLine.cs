// Business-layer stand-in.
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A report in a report batch: its heading and report type.
    /// </summary>
    public interface IRptBatchLine
    {
        string Name { get; set; }

        ReportTypes ReportType { get; set; }

        string Group { get; set; }
    }
}
