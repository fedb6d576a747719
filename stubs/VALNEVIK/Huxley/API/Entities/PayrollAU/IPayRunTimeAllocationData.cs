// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    /// <summary>
    /// Time allocated to a pay in a pay run.
    /// </summary>
    public interface IPayRunTimeAllocationData
    {
    }
}
