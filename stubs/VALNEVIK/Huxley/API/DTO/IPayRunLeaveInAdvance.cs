// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.DTO
{
    /// <summary>
    /// Leave paid in advance in a pay run.
    /// </summary>
    public interface IPayRunLeaveInAdvance
    {
        decimal StandardPayPeriod { get; set; }
        decimal LeaveInAdvancePeriod { get; set; }
    }
}
