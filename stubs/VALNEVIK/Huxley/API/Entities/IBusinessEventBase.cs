// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IBusinessEventBase : IBusinessObject
    {
        int? CategoryId { get; set; }
        decimal? CurrencyExchangeRate { get; set; }
        DateTime DateOccurred { get; set; }
        string EventId { get; set; }
        string ForeignCurrencyCode { get; set; }
        int? ForeignCurrencyId { get; set; }
        bool IsReversal { get; }
        string Memo { get; set; }
        IDictionary<string, PropertyObject> Properties { get; }
    }
}
