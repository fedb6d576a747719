// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.SingleTouchPayroll
{
    public enum PayrollCategoryGroupType
    {
    }
}
