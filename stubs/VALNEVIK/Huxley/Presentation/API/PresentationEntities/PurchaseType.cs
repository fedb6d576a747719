// Business-layer stand-in.

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public enum PurchaseType
    {
    }
}
