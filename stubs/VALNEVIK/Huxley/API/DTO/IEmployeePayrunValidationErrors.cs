// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.DTO
{
    /// <summary>
    /// The findings on one employee's data, with the employee's name.
    /// </summary>
    public interface IEmployeePayrunValidationErrors : IPayrunValidationErrors
    {
        string Name { get; set; }
    }
}
