/*
 * Exposes an IExportStatusCriteria to the UI as a nullable date range, an identifier string, and
 * separate purchase and sale register statuses. Each property reads and writes the wrapped
 * business object directly, and the facade adds no fields, conversions or checks of its own.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExport
{
    using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;
    using VALNEVIK.Huxley.UI.API.Base;
    using System;

    public class UIExportStatusCriteria: UIExportCriteria, IUIObject<IExportStatusCriteria>
    {
        public UIExportStatusCriteria(IExportStatusCriteria entity): base(entity)
        {
        }

        public void InjectBusinessObject(IExportStatusCriteria businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public new IExportStatusCriteria BusinessObject
        {
            // Returns null when the wrapped object is not an IExportStatusCriteria, and every
            // property getter and setter then throws NullReferenceException.
            get => base.BusinessObject as IExportStatusCriteria;
        }

        public DateTime? FromDate
        {
            get => BusinessObject.FromDate;
            set => BusinessObject.FromDate = value;
        }

        public DateTime? ToDate
        {
            get => BusinessObject.ToDate;
            set => BusinessObject.ToDate = value;
        }

        public string Identifiers
        {
            get => BusinessObject.Identifiers;
            set => BusinessObject.Identifiers = value;
        }

        /// <summary>
        /// Purchase and sale statuses are set independently, and nothing here ties one to the
        /// other.
        /// </summary>
        public ExportPurchaseRegisterType PurchaseStatus
        {
            get => BusinessObject.PurchaseStatus;
            set => BusinessObject.PurchaseStatus = value;
        }

        public ExportSaleRegisterType SaleStatus
        {
            get => BusinessObject.SaleStatus;
            set => BusinessObject.SaleStatus = value;
        }
    }
}
