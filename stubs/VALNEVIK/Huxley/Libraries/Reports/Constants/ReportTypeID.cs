// Business-layer stand-in.
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.Libraries.Reports.Constants
{
    /// <summary>
    /// Report types the report library numbers itself, outside <see cref="ReportTypes"/>.
    /// </summary>
    public static class ReportTypeID
    {
        public const ReportTypes INVDetailReport = (ReportTypes)215;
    }
}
