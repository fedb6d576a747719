using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The cached lookup records of a company file.
    /// </summary>
    public interface IUIObjectCache
    {
        bool TryGetLookupObject<TLookupType>(int id, out TLookupType lookupObject) where TLookupType : class, ILookupKey;

        bool TryGetLookupObjectWithRefresh<TLookupType>(int id, out TLookupType lookupObject) where TLookupType : class, ILookupKey;
    }
}
