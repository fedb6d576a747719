// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    public enum ExceptionCodes
    {
        None,
        UISomeError,
        CouldNotCreateCompanyFileFromCoh,
        ModelAppServerOrPresentationEntityMismatch,
    }
}
