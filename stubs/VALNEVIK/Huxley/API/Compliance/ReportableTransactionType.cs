// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Compliance
{
    public enum ReportableTransactionType
    {
        ProgressPayment,
    }
}
