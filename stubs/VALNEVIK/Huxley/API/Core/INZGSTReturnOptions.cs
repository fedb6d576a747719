// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Core
{
    public interface INZGSTReturnOptions : IBusinessObject
    {
        DateTime LastReportingDate { get; set; }
        bool Is13PeriodIncluded { get; set; }
        NZGSTReportingPeriod ReportingFrequency { get; set; }
        NZGSTAccountingBasis ReportingBasis { get; set; }
        int? GSTOutputTaxAdjustmentAccountId { get; set; }
        int? GSTInputTaxAdjustmentAccountId { get; set; }
    }
}
