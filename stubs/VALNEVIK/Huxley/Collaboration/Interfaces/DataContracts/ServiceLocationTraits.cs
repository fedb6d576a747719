// Business-layer stand-in.
namespace VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts
{
    /// <summary>
    /// Where the services of an online company file and its identity provider are reached.
    /// </summary>
    public class ServiceLocationTraits
    {
        public string ServicesUrl { get; set; }

        public string IdentityProviderUrl { get; set; }
    }
}
