// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface IGetPaymentEventsFilter
    {
        int? AccountId { get; }
        int? CardId { get; }
        decimal? Amount { get; }
    }
}
