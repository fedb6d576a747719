// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashPaymentEventElectronicPaymentFromEmployeePaymentLine : ICashPaymentEventElectronicPaymentLine
    {
        int EmployeePaymentEventId { get; set; }
    }
}
