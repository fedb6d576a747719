// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.DTO
{
    /// <summary>
    /// What only the screen keeps of a saved pay run: the employees checked in it.
    /// </summary>
    public interface IPayRunUIOnlyData
    {
        int[] CheckedEmployeeIds { get; set; }
    }
}
