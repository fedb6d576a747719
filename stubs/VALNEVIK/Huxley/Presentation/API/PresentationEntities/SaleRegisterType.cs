// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// The kind of entry in the sales register.
    /// </summary>
    public enum SaleRegisterType
    {
        Sale,
        Order,
        Quote,
        Invoice,
        Credit,
        Payment,
        Event,
        SaleOrder,
        SaleReturnCredit,
    }
}
