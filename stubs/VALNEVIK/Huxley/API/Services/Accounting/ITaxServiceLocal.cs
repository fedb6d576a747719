// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Accounting
{
    /// <summary>
    /// The tax service run in the client's process.
    /// </summary>
    public interface ITaxServiceLocal : ITaxService
    {
    }
}
