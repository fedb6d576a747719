/*
 * Exposes an IExportIdentifierCriteria to the UI as a nullable date range plus an identifier
 * string, each property reading and writing the wrapped business object directly with no
 * conversion or validation.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExport
{
    using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;
    using VALNEVIK.Huxley.UI.API.Base;
    using System;

    public class UIExportIdentifierCriteria: UIExportCriteria, IUIObject<IExportIdentifierCriteria>
    {
        public UIExportIdentifierCriteria(IExportIdentifierCriteria entity): base(entity)
        {
        }

        /// <summary>
        /// Typed overload that hands the identifier criteria to the base injection method.
        /// </summary>
        public void InjectBusinessObject(IExportIdentifierCriteria businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public new IExportIdentifierCriteria BusinessObject
        {
            // All three properties depend on this cast, and a wrapped object of another type makes
            // it null so they throw.
            get => base.BusinessObject as IExportIdentifierCriteria;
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
    }
}
