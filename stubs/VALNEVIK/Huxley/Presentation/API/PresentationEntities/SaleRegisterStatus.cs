// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// Where a sale stands.
    /// </summary>
    public enum SaleRegisterStatus
    {
        Open,
        Closed,
        Complete,
        Due,
        Invoiced,
        Paid,
        PartiallyApplied,
    }
}
