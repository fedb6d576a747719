// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class SalesNumberingContainer : ISalesNumberingContainer
    {
        public bool UseSeparateNumbering { get; set; }
        public IDictionary<IdentifierSequenceEventType, string> NextNumbers { get; } = new Dictionary<IdentifierSequenceEventType, string>();
    }
}
