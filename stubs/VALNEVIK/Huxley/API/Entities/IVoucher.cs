// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// What quotes, orders and invoices share as documents sent to a card.
    /// </summary>
    public interface IVoucher
    {
        string Address { get; set; }
        string Comment { get; set; }
        DateTime? PromisedDate { get; set; }
        string ReferenceForCard { get; set; }
    }
}
