// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// A record carrying its change counter (a row version).
    /// </summary>
    public interface IRowVersion
    {
        byte[] ChangeCtr { get; }
    }
}
