// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.DTO
{
    /// <summary>
    /// A finding of the single touch payroll check on a pay run's data.
    /// </summary>
    public interface IPayrunValidationError
    {
        string Concept { get; set; }
        string Text { get; set; }
        string ErrorCode { get; set; }
    }
}
