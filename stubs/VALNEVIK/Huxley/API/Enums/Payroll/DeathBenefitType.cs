// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Enums.Payroll
{
    public enum DeathBenefitType
    {
        None,
    }
}
