// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API
{
    public enum ElectronicPaymentTypes
    {
        SpendMoney,
        SupplierPayment,
        WagePayment,
        PaySuperannuation,
    }
}
