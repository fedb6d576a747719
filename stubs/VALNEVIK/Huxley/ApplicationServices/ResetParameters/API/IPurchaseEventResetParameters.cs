// Business-layer stand-in.
namespace VALNEVIK.Huxley.ApplicationServices.ResetParameters.API
{
    public interface IPurchaseEventResetParameters
    {
    }
}
