// Business-layer stand-in.

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// Status of the sales to print; the default (no value) takes every status.
    /// </summary>
    public enum SaleStatus
    {
        Closed = 1,
    }
}
