// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.DTO
{
    public enum PayrollEmploymentStatus
    {
        All,
    }
}
