// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities
{
    public enum ReportableTransactionOptions
    {
        All,
        Not,
        Only,
    }
}
