// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICashPaymentCardExtras : ILookupKey
    {
        bool? TaxablePaymentsReporting { get; }
        int ExpenseAccountId { get; }
    }
}
