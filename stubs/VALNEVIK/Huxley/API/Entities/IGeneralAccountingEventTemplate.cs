// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A saved general journal entry to record again.
    /// </summary>
    public interface IGeneralAccountingEventTemplate : IAggregateRoot
    {
        IList<IGeneralAccountingEventLineTemplate> Lines { get; }
    }
}
