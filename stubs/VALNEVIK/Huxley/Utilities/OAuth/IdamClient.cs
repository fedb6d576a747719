// Business-layer stand-in.
namespace VALNEVIK.Huxley.Utilities.OAuth
{
    /// <summary>
    /// The client of the identity service that signs users in. This program reaches no identity
    /// service, so the account settings it would report stay off.
    /// </summary>
    public sealed class IdamClient
    {
        private IdamClient()
        {
        }

        public static IdamClient Instance { get; } = new IdamClient();

        /// <summary>
        /// Whether the signed-in account confirms sign-in with a code sent by SMS.
        /// </summary>
        public bool IsMfaSmsEnabled => false;
    }
}
