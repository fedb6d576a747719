// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Enums.Payroll
{
    public enum EtpCodeType
    {
        ADisabilityBenefitAgeUnder60,
        ADisabilityBenefitAge60After30June1983,
        MultipleBenefitComponentsAgeUnder60,
        MultipleBenefitComponentsAge60After30June1983,
    }
}
