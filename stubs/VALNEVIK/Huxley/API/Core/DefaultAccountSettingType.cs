// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    public enum DefaultAccountSettingType
    {
        None,
        PurchaseFreight,
        PurchaseFreightDefaultAccount,
        D_THD_CUSTOMER_FREIGHT,
    }
}
