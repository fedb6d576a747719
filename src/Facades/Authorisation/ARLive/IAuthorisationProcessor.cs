/*
 * Starts authorisation from an authentication token, and verifies or resends the authorisation
 * code.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Authorisation.ARLive
{
    public interface IAuthorisationProcessor
    {
        void BeginAuthorisation(string authenticationToken);
        void VerifyAuthorisationCode(string authorisationCode);
        void ResendAuthorisationCode();
    }
}
