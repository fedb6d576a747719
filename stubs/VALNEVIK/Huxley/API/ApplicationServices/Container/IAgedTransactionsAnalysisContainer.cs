// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface IAgedTransactionsAnalysisContainer : IObjectContainer
    {
    }
}
