// Business-layer stand-in.
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class AgedTransactionsAnalysisContainer : IAgedTransactionsAnalysisContainer
    {
    }
}
