// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    public enum EntityChangeAction
    {
        Add,
        Insert
    }
}
