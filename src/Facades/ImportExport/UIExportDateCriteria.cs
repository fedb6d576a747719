/*
 * Exposes the date range of an IExportDateCriteria to the UI, passing FromDate and ToDate straight
 * through to the wrapped business object, which holds all the state.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExport
{
    using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;
    using VALNEVIK.Huxley.UI.API.Base;
    using System;

    public class UIExportDateCriteria: UIExportCriteria, IUIObject<IExportDateCriteria>
    {
        public UIExportDateCriteria(IExportDateCriteria entity): base(entity)
        {
        }

        public void InjectBusinessObject(IExportDateCriteria businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public new IExportDateCriteria BusinessObject
        {
            // Null when the wrapped object is not an IExportDateCriteria, and both date properties
            // then throw on access.
            get => base.BusinessObject as IExportDateCriteria;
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
    }
}
