// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public enum FrequencyOfPay
    {
        None,
        Weekly,
        Fortnightly,
        TwiceAMonth,
        Monthly,
    }
}
