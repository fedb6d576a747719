// Business-layer stand-in.
namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface ITransferMoneyEventContainerResult
    {
        int? SavedTransferMoneyId { get; }
        string SavedTransferMoneyEventId { get; }
    }
}
