// Business-layer stand-in.
namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public enum EnterSalesFormType
    {
        Quote,
        Order,
        Invoice,
    }
}
