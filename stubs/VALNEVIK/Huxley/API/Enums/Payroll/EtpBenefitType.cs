// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Enums.Payroll
{
    public enum EtpBenefitType
    {
        NotSet,
        Life,
        Disability,
        Multiple,
    }
}
