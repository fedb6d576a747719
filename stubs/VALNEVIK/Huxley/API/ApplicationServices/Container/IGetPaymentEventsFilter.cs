// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface IGetPaymentEventsFilter
    {
    }
}
