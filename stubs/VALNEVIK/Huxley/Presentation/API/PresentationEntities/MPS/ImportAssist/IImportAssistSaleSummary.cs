// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities.MPS.ImportAssist
{
    /// <summary>
    /// An open sale a payment on a statement may pay.
    /// </summary>
    public interface IImportAssistSaleSummary
    {
        int Id { get; }

        decimal Amount { get; }

        decimal BalanceDue { get; }

        DateTime DateOccurred { get; }

        int? CardId { get; }

        int? CategoryId { get; }

        string EventId { get; }

        string Memo { get; }

        string CustomerName { get; }

        SaleRegisterStatus Status { get; }

        SaleRegisterType SaleType { get; }
    }
}
