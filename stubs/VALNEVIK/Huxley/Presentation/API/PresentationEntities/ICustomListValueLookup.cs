// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICustomListValueLookup : ILookupKey
    {
        string Value { get; }

        int CustomListID { get; }
    }
}
