// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A posted document that payments are applied to.
    /// </summary>
    public interface IEventVoucher : IVoucher
    {
        IAmount PaidToDate { get; }
        decimal PaidToDateForeign { get; }
    }
}
