// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsAccountGraphByTypeSummary
    {
        SubAccountType Type { get; }
        decimal Value { get; }
    }
}
