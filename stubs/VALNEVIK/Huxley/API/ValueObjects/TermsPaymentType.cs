// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.ValueObjects
{
    public enum TermsPaymentType
    {
        Unknown,
        CashOnDelivery,
        DayOfMonth,
        DayOfMonthAfterEOM,
        InNumberOfDays,
        NumberOfDaysAfterEOM,
        Prepaid,
        DueOnReceipt,
        Cod,
    }
}
