// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// An export of sales or purchases between two dates with a status.
    /// </summary>
    public interface IExportStatusCriteria : IExportCriteria
    {
        DateTime? FromDate { get; set; }

        DateTime? ToDate { get; set; }

        string Identifiers { get; set; }

        ExportPurchaseRegisterType PurchaseStatus { get; set; }

        ExportSaleRegisterType SaleStatus { get; set; }
    }
}
