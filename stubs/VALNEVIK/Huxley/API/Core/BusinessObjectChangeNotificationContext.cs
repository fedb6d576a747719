// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// Tells a listener which kind of record changed, how, and its id.
    /// </summary>
    public class BusinessObjectChangeNotificationContext
    {
        public Type NotifiedType { get; set; }
        public EntityChangeAction ChangeAction { get; set; }
        public int RecordId { get; set; }
    }
}
