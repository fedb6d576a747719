// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Enums.OnlinePayments
{
    public enum OnlinePaymentsRegistrationStatus
    {
        NotRegistered,
        Applied,
        Approved,
        AchCompleted,
        Restricted,
        Expired,
    }
}
