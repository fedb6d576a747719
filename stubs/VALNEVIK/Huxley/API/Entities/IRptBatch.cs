// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A named set of reports printed together.
    /// </summary>
    public interface IRptBatch
    {
        int Id { get; set; }

        string Name { get; set; }

        List<IRptBatchLine> BatchLines { get; set; }

        ReportBatchPeriod Period { get; set; }
    }
}
