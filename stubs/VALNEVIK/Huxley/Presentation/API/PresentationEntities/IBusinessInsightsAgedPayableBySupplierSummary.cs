// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsAgedPayableBySupplierSummary
    {
        string SupplierName { get; }
        int SupplierDataRecordId { get; }
        decimal TotalDue { get; }
        decimal Value0_30 { get; }
        decimal Value31_60 { get; }
        decimal Value61_90 { get; }
        decimal ValueOver90 { get; }
    }
}
