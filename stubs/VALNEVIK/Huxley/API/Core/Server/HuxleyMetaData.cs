// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core.Server
{
    public class HuxleyMetaData
    {
    }
}
