// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface IVoucherFinancialLine
    {
        int? AccountId { get; set; }
    }
}
