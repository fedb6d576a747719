// Business-layer stand-in.
namespace VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts
{
    /// <summary>
    /// The online file's revision at its checkout.
    /// </summary>
    public class CheckOutDetails
    {
        public long CheckOutRevision { get; set; }
    }
}
