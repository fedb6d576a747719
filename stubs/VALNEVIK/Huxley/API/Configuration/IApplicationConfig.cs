// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Configuration
{
    public interface IApplicationConfig
    {
        bool ItemValueAsForeign { get; }
    }
}
