// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A report batch as the company file keeps it.
    /// </summary>
    public interface IReportBatch : IBusinessObject
    {
        string BatchName { get; set; }
    }
}
