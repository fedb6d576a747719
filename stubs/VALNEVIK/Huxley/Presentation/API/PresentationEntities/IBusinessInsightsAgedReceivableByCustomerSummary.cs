// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsAgedReceivableByCustomerSummary
    {
        string CustomerName { get; }
        int CustomerDataRecordId { get; }
        decimal ValueOver90 { get; }
        decimal Value0_30 { get; }
        decimal Value31_60 { get; }
        decimal Value61_90 { get; }
        decimal TotalDue { get; }
    }
}
