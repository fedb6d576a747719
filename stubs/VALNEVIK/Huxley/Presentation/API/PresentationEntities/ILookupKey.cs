// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// A short read-only row of a lookup list, keyed by the id of the record it stands for.
    /// </summary>
    public interface ILookupKey : IEntity
    {
    }
}
