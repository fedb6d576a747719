// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// Whether quotes, orders and invoices are numbered apart, and the next number of each.
    /// </summary>
    public interface ISalesNumberingContainer : IObjectContainer
    {
        bool UseSeparateNumbering { get; set; }
        IDictionary<IdentifierSequenceEventType, string> NextNumbers { get; }
    }
}
