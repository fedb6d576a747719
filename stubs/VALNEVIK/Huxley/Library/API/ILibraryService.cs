// Business-layer stand-in.
namespace VALNEVIK.Huxley.Library.API
{
    public interface ILibraryService
    {
    }
}
