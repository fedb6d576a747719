// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Entities
{
    public class ReviewReportableTransactionsFilterDTO : IReviewReportableTransactionsFilter
    {
        public int? CardId { get; set; }

        public DateTime? FromDate { get; set; }

        public DateTime? ToDate { get; set; }

        public ReportSupplierOptions ReportSupplierOptions { get; set; }

        public ReportableTransactionOptions ReportableTransactions { get; set; }

        public bool ShowUnpaidPurchases { get; set; }
    }
}
