/*
 * Exposes an IExportJournalCriteria to the UI as a nullable date range, the source journal, and
 * the disbursement and receipt journal types. Every property is a pass-through to the wrapped
 * business object, and the facade adds no fields, so all values live on that object.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExport
{
    using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;
    using VALNEVIK.Huxley.UI.API.Base;
    using System;

    public class UIExportJournalCriteria: UIExportCriteria, IUIObject<IExportJournalCriteria>
    {
        public UIExportJournalCriteria(IExportJournalCriteria entity): base(entity)
        {
        }

        public void InjectBusinessObject(IExportJournalCriteria businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public new IExportJournalCriteria BusinessObject
        {
            // Null if the wrapped object is another criteria type, and each property below would
            // then throw NullReferenceException.
            get => base.BusinessObject as IExportJournalCriteria;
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

        /// <summary>
        /// Source journal and the two journal types are stored independently, and nothing here ties
        /// one to another.
        /// </summary>
        public SourceJournal SourceJournal
        {
            get => BusinessObject.SourceJournal;
            set => BusinessObject.SourceJournal = value;
        }

        public DisbursementJournalType DisbursementJournalType
        {
            get => BusinessObject.DisbursementJournalType;
            set => BusinessObject.DisbursementJournalType = value;
        }

        public ReceiptJournalType ReceiptJournalType
        {
            get => BusinessObject.ReceiptJournalType;
            set => BusinessObject.ReceiptJournalType = value;
        }
    }
}
