// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.PayrollAU
{
    /// <summary>
    /// The tax tables, as the UI model's lookups load them.
    /// </summary>
    public interface IIntTaxTableService : ITaxTableService
    {
    }
}
