// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICurrency : IAggregateRoot
    {
        string Code { get; set; }
        bool IsActive { get; set; }
        decimal ManualExchangeRate { get; set; }
        DateTime ManualExchangeRateLastUpdated { get; }
        string Name { get; set; }
        decimal RetrievedExchangeRate { get; set; }
        DateTime RetrievedExchangeRateLastUpdated { get; }
    }
}
