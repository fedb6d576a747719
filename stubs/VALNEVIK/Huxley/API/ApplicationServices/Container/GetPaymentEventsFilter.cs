// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// Which spend money entries a document may be linked to: by account, card and amount.
    /// </summary>
    public class GetPaymentEventsFilter : IGetPaymentEventsFilter
    {
        public int? AccountId { get; set; }

        public int? CardId { get; set; }

        public decimal? Amount { get; set; }
    }
}
