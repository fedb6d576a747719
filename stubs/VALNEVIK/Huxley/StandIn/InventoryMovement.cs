// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// One line of a stored inventory event: how much of an item came in (or went out, when
    /// negative), what it was worth and, for a sale, the job it was sold on.
    /// </summary>
    public class InventoryMovement
    {
        public int EventRecordId { get; set; }
        public string EventId { get; set; }
        public DateTime Date { get; set; }

        /// <summary>
        /// When its event was first saved (<see cref="RowVersion.Entered"/>): movements of one date
        /// come in this order.
        /// </summary>
        public ulong Entered { get; set; }
        public string Memo { get; set; }
        public InventorySourceType Type { get; set; }
        public int ItemId { get; set; }
        public int? LocationId { get; set; }
        public decimal Quantity { get; set; }
        public decimal Value { get; set; }
        public int? JobId { get; set; }
    }
}
