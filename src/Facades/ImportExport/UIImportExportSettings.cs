/*
 * Presents import/export settings to the UI, with almost every property reading and writing
 * straight through to the wrapped settings business object. Boolean and int views are kept next to
 * the raw format and first-line enums, and they share the same stored values. Six criteria
 * properties share the single ExportCriteria object on the business object. Each one only applies
 * under a particular type or subtype, and assigning it under any other type or subtype clears that
 * shared object. The facade also adds a required-string rule for ImportFileName, and it reports a
 * fixed identity of always new, id 0 and never equal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Services.CompanyFile.ImportExport;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;
using VALNEVIK.Huxley.UI.API.Base;
using IEventManager = VALNEVIK.Huxley.UI.Framework.Events.IEventManager;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService.ExportCriteria;
using IImportExportSettings = VALNEVIK.Huxley.API.Services.Helpers.ImportExportService.IImportExportSettings;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService.ExportField;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExport
{
    public partial class UIImportExportSettings : UIObject<IImportExportSettings>, IImportExportSettings
    {
        /// <summary>
        /// The passed settings object becomes BusinessObject, and every accessor below goes through
        /// it.
        /// </summary>
        public UIImportExportSettings(IImportExportSettings entity) : base(entity)
        {
        }

        public string FileName
        {
            get { return BusinessObject.FileName; }
            set { BusinessObject.FileName = value; }
        }

        public ImportExportOperation ImportExportOperation
        {
            get { return BusinessObject.ImportExportOperation; }
            set { BusinessObject.ImportExportOperation = value; }
        }

        public Type DomainType
        {
            get { return BusinessObject.DomainType; }
            set { BusinessObject.DomainType = value; }
        }

        public ImportExportTypes ImportExportType
        {
            get { return BusinessObject.ImportExportType; }
            set { BusinessObject.ImportExportType = value; }
        }

        public ImportExportSubTypes ImportExportSubType
        {
            get { return BusinessObject.ImportExportSubType; }
            set { BusinessObject.ImportExportSubType = value; }
        }

        /// <summary>
        /// Reads true only when the stored format is Csv, so any other format reads false. Writing
        /// false always stores TabDelimited, whatever format was there before.
        /// </summary>
        [BusinessEntityPropertyMapping("ImportExportFormat")]
        public bool IsCommaDelimited
        {
            get { return BusinessObject.ImportExportFormat == ImportExportFormat.Csv; }
            set
            {
                BusinessObject.ImportExportFormat = value
                                                        ? ImportExportFormat.Csv
                                                        : ImportExportFormat.TabDelimited;
            }
        }

        /// <summary>
        /// Reads true only for Header. Writing false stores Content, so the header flag and
        /// ImportExportFirstLine always describe the same stored value.
        /// </summary>
        [BusinessEntityPropertyMapping("ImportExportFirstLine")]
        public bool IsFirstLineHeader
        {
            get { return BusinessObject.ImportExportFirstLine == ImportExportFirstLine.Header; }
            set
            {
                BusinessObject.ImportExportFirstLine = value
                                                            ? ImportExportFirstLine.Header
                                                            : ImportExportFirstLine.Content;
            }
        }

        public bool? OnlineInvoicePayment
        {
            // An unset (null) stored value reads as true, so readers never see null here even
            // though the setter can store null.
            get { return BusinessObject.OnlineInvoicePayment ?? true; }
            set { BusinessObject.OnlineInvoicePayment = value; }
        }

        public bool? ApplySurcharge
        {
            get { return BusinessObject.ApplySurcharge; }
            set { BusinessObject.ApplySurcharge = value; }
        }

        public IList<IExportField> ExportFields
        {
            get { return BusinessObject.ExportFields; }
            set { BusinessObject.ExportFields = value; }
        }

        public IExportCriteria ExportCriteria
        {
            get { return BusinessObject.ExportCriteria; }
            set { BusinessObject.ExportCriteria = value; }
        }

        public ImportMetadata ImportMetadata
        {
            get
            {
                return BusinessObject.ImportMetadata;
            }
            set
            {
                BusinessObject.ImportMetadata = value;
            }
        }

        /// <summary>
        /// This is the same stored value that IsCommaDelimited reads and writes, so a change
        /// through either one shows in the other.
        /// </summary>
        public ImportExportFormat ImportExportFormat
        {
            get { return BusinessObject.ImportExportFormat; }
            set { BusinessObject.ImportExportFormat = value; }
        }

        public ImportExportFirstLine ImportExportFirstLine
        {
            get { return BusinessObject.ImportExportFirstLine; }
            set { BusinessObject.ImportExportFirstLine = value; }
        }

        public UIExportDateCriteria DateCriteria
        {
            get
            {
                // Applies only to the Sales, Purchase, RecurringSales and RecurringPurchase
                // subtypes. For those, the shared criteria object is cast with as to the date
                // interface, which gives null if it does not implement it. Every other subtype
                // gets null.
                if (BusinessObject.ImportExportSubType == ImportExportSubTypes.Sales || BusinessObject.ImportExportSubType == ImportExportSubTypes.Purchase ||
                    BusinessObject.ImportExportSubType == ImportExportSubTypes.RecurringSales || BusinessObject.ImportExportSubType == ImportExportSubTypes.RecurringPurchase)
                    return BuildUIObject<IExportDateCriteria, UIExportDateCriteria>(BusinessObject.ExportCriteria as IExportDateCriteria);
                return null;
            }
            set
            {
                // A null value, or any subtype outside the four above, takes the else branch. That
                // branch discards the shared criteria, including criteria set through another
                // criteria property.
                if (value != null && (BusinessObject.ImportExportSubType == ImportExportSubTypes.Sales || BusinessObject.ImportExportSubType == ImportExportSubTypes.Purchase ||
                                      BusinessObject.ImportExportSubType == ImportExportSubTypes.RecurringSales || BusinessObject.ImportExportSubType == ImportExportSubTypes.RecurringPurchase))
                {
                    if (BusinessObject.ExportCriteria == null)
                    {
                        // A fresh criteria object is fetched from the helper service only when
                        // none is stored yet, so an existing one is reused and kept.
                        var service = Context.CreateService<IImportExportHelperService>();
                        BusinessObject.ExportCriteria = service.GetNewExportCriterias();
                    }
                    // The stored criteria, cast to the date interface, are given to the passed
                    // facade; ExportCriteria itself is not replaced by the value.
                    value.InjectBusinessObject(BusinessObject.ExportCriteria as IExportDateCriteria);
                }
                else
                    BusinessObject.ExportCriteria = null;
            }
        }

        public UIExportJournalCriteria JournalCriteria
        {
            get
            {
                // Only the GeneralJournal subtype exposes journal criteria. They are read from the
                // same shared object as the other criteria, cast to the journal interface.
                if (BusinessObject.ImportExportSubType == ImportExportSubTypes.GeneralJournal)
                {
                    return BuildUIObject<IExportJournalCriteria, UIExportJournalCriteria>(
                        BusinessObject.ExportCriteria as IExportJournalCriteria);
                }
                return null;
            }
            set
            {
                // Assigning null, or assigning under any subtype but GeneralJournal, clears the
                // shared criteria object.
                if (value != null &&
                    BusinessObject.ImportExportSubType == ImportExportSubTypes.GeneralJournal)
                {
                    if (BusinessObject.ExportCriteria == null)
                    {
                        var service = Context.CreateService<IImportExportHelperService>();
                        BusinessObject.ExportCriteria = service.GetNewExportCriterias();
                    }
                    value.InjectBusinessObject(BusinessObject.ExportCriteria as IExportJournalCriteria);
                }
                else
                    BusinessObject.ExportCriteria = null;
            }
        }

        public UIExportStatusCriteria StatusCriteria
        {
            get
            {
                // Unlike the date criteria, this one is keyed on ImportExportType (SalesInvoice or
                // PurchaseInvoice) rather than the subtype. It can therefore apply alongside the
                // date criteria, with both reading one object through different interfaces.
                if (BusinessObject.ImportExportType == ImportExportTypes.SalesInvoice || BusinessObject.ImportExportType == ImportExportTypes.PurchaseInvoice)
                {
                    return BuildUIObject<IExportStatusCriteria, UIExportStatusCriteria>(
                        BusinessObject.ExportCriteria as IExportStatusCriteria);
                }
                return null;
            }
            set
            {
                // Assigning null here, or assigning under any other type, clears the shared object
                // that the date criteria would also read.
                if (value != null && (BusinessObject.ImportExportType == ImportExportTypes.SalesInvoice || BusinessObject.ImportExportType == ImportExportTypes.PurchaseInvoice))
                {
                    if (BusinessObject.ExportCriteria == null)
                    {
                        var service = Context.CreateService<IImportExportHelperService>();
                        BusinessObject.ExportCriteria = service.GetNewExportCriterias();
                    }
                    value.InjectBusinessObject(BusinessObject.ExportCriteria as IExportStatusCriteria);
                }
                else
                    BusinessObject.ExportCriteria = null;
            }
        }

        public UIExportCardCriteria CardCriteria
        {
            get
            {
                // Keyed on the Card type. It reads the shared criteria cast to the card interface.
                if (BusinessObject.ImportExportType == ImportExportTypes.Card)
                {
                    return BuildUIObject<IExportCardCriteria, UIExportCardCriteria>(
                        BusinessObject.ExportCriteria as IExportCardCriteria);
                }
                return null;
            }
            set
            {
                // A non-null value under the Card type reuses the stored criteria, or creates them
                // through the helper service. Any other case clears them.
                if (value != null && BusinessObject.ImportExportType == ImportExportTypes.Card)
                {
                    if (BusinessObject.ExportCriteria == null)
                    {
                        var service = Context.CreateService<IImportExportHelperService>();
                        BusinessObject.ExportCriteria = service.GetNewExportCriterias();
                    }
                    value.InjectBusinessObject(BusinessObject.ExportCriteria as IExportCardCriteria);
                }
                else
                    BusinessObject.ExportCriteria = null;
            }
        }

        public UIExportIdentifierCriteria IdentifierCriteria
        {
            get
            {
                // Applies to the Customer, Supplier and CustomerSupplier subtypes. The shared
                // criteria are cast to the identifier interface.
                if (BusinessObject.ImportExportSubType == ImportExportSubTypes.Customer ||
                    BusinessObject.ImportExportSubType == ImportExportSubTypes.Supplier || BusinessObject.ImportExportSubType == ImportExportSubTypes.CustomerSupplier)
                {
                    return BuildUIObject<IExportIdentifierCriteria, UIExportIdentifierCriteria>(
                        BusinessObject.ExportCriteria as IExportIdentifierCriteria);
                }
                return null;
            }
            set
            {
                // The setter tests the same three subtypes as the getter. Outside them, or for a
                // null value, the shared criteria are cleared.
                if (value != null && (BusinessObject.ImportExportSubType == ImportExportSubTypes.Customer ||
                                      BusinessObject.ImportExportSubType == ImportExportSubTypes.Supplier || BusinessObject.ImportExportSubType == ImportExportSubTypes.CustomerSupplier))
                {
                    if (BusinessObject.ExportCriteria == null)
                    {
                        var service = Context.CreateService<IImportExportHelperService>();
                        BusinessObject.ExportCriteria = service.GetNewExportCriterias();
                    }
                    value.InjectBusinessObject(BusinessObject.ExportCriteria as IExportIdentifierCriteria);
                }
                else
                    BusinessObject.ExportCriteria = null;
            }
        }

        public UIExportAccountCriteria AccountCriteria
        {
            get
            {
                // Only the Account subtype exposes account criteria from the shared object.
                if (BusinessObject.ImportExportSubType == ImportExportSubTypes.Account)
                {
                    return BuildUIObject<IExportAccountCriteria, UIExportAccountCriteria>(
                        BusinessObject.ExportCriteria as IExportAccountCriteria);
                }
                return null;
            }
            set
            {
                // Assigning null, or assigning under any subtype but Account, clears the shared
                // criteria.
                if (value != null && BusinessObject.ImportExportSubType == ImportExportSubTypes.Account)
                {
                    if (BusinessObject.ExportCriteria == null)
                    {
                        var service = Context.CreateService<IImportExportHelperService>();
                        BusinessObject.ExportCriteria = service.GetNewExportCriterias();
                    }
                    value.InjectBusinessObject(BusinessObject.ExportCriteria as IExportAccountCriteria);
                }
                else
                    BusinessObject.ExportCriteria = null;
            }
        }

        /// <summary>
        /// Read-only; the facade just hands back the service instance held by the business object.
        /// </summary>
        public IRetailManagerImportService ImportRetailManagerService
        {
            get { return BusinessObject.ImportRetailManagerService; }
        }

        public IReceiveFromAccountantService ReceiveFromAccountantService
        {
            get { return BusinessObject.ReceiveFromAccountantService; }
        }

        public bool SuppressChanges
        {
            get { return BusinessObject.SuppressChanges; }
            set { BusinessObject.SuppressChanges = value; }
        }

        /// <summary>
        /// The import duplicate check mode
        /// </summary>
        public DuplicateCheckMode ImportDuplicateCheckMode
        {
            get { return BusinessObject.ImportDuplicateCheckMode; }
            set { BusinessObject.ImportDuplicateCheckMode = value; }
        }

        public IdentifyBy ImportIdentifyBy
        {
            get { return BusinessObject.ImportIdentifyBy; }
            set { BusinessObject.ImportIdentifyBy = value; }
        }

        /// <summary>
        /// The Import* properties below are stored apart from FileName, ImportExportType and
        /// ImportExportFormat above, so import and export settings do not overwrite each other.
        /// </summary>
        public string ImportFileName
        {
            get { return BusinessObject.ImportFileName; }
            set { BusinessObject.ImportFileName = value; }
        }

		public int ImportFileLines
		{
			get { return BusinessObject.ImportFileLines; }
			set { BusinessObject.ImportFileLines = value; }
		}

		public string ImportLogFileName
		{
			get { return BusinessObject.ImportLogFileName; }
			set { BusinessObject.ImportLogFileName = value; }
		}

		public ImportExportTypes ImportType
		{
			get { return BusinessObject.ImportType; }
			set { BusinessObject.ImportType = value; }
		}

		public ImportExportSubTypes ImportSubType
		{
			get { return BusinessObject.ImportSubType; }
			set { BusinessObject.ImportSubType = value; }
		}

		public ImportExportFormat ImportFileFormat
		{
			get { return BusinessObject.ImportFileFormat; }
			set { BusinessObject.ImportFileFormat = value; }
		}

		/// <summary>
		/// Int view of ImportFileFormat under the same mapped name. Enum casts are unchecked, so an
		/// int with no matching member is still stored as given.
		/// </summary>
		[BusinessEntityPropertyMapping("ImportFileFormat")]
		public int UIImportFileFormat
		{
			get { return (int)BusinessObject.ImportFileFormat; }
			set { BusinessObject.ImportFileFormat = (ImportExportFormat)value; }
		}

		public ImportExportFirstLine ImportFirstLineContent
		{
			get { return BusinessObject.ImportFirstLineContent; }
			set { BusinessObject.ImportFirstLineContent = value; }
		}

		/// <summary>
		/// Int view of ImportFirstLineContent, with the same unchecked cast in both directions.
		/// </summary>
		[BusinessEntityPropertyMapping("ImportFirstLineContent")]
		public int UIImportFirstLineContent
		{
			get { return (int)BusinessObject.ImportFirstLineContent; }
			set { BusinessObject.ImportFirstLineContent = (ImportExportFirstLine)value; }
		}

		public ImportFileVersion ImportFileVersion
		{
			get { return BusinessObject.ImportFileVersion; }
			set { BusinessObject.ImportFileVersion = value; }
		}

		public IList<ImportPropertyMapping> ImportHeaders
		{
			// Read-only here; the mappings change only through ResetMappings and UpdateMapping,
			// which forward to the business object.
			get { return BusinessObject.ImportHeaders; }
		}

		public IList<ImportPropertyMapping> ImportMappings
		{
			get { return BusinessObject.ImportMappings; }
		}

		public IList<IImportResult> ImportResults
		{
			get { return BusinessObject.ImportResults; }
		}

		public int ImportRecordsWithoutError
		{
			get { return BusinessObject.ImportRecordsWithoutError; }
		}

		public int ImportRecordsSkipped
		{
			get { return BusinessObject.ImportRecordsSkipped; }
		}

		public int ImportRecordsWithWarning
		{
			get { return BusinessObject.ImportRecordsWithWarning; }
		}

		public void ResetMappings()
		{
			BusinessObject.ResetMappings();
		}

		public void UpdateMapping(string property, int columnIndex, string columnHeader)
		{
			// Forwards the property name, the column index and the column header to the business
			// object, which keeps the mapping.
			BusinessObject.UpdateMapping(property, columnIndex, columnHeader);
		}

        #region ICommonBusinessObject Implementation
        public int Id
        {
            // Always 0, whatever settings are wrapped.
            get { return 0; }
        }

        public bool IsNew
        {
            // Always true, so the settings are always reported as new.
            get { return true; }
        }

        public bool Equals(VALNEVIK.Huxley.API.Core.IDomainObject other)
        {
            // Always false, even when other is this same instance.
            return false;
        }
        #endregion

        #region INotifyObjectPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler ObjectPropertyChanged;
        protected void RaisePropertyChangedEvent(System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Invokes the handlers with this facade as sender when at least one is attached, and
            // does nothing otherwise.
            if (ObjectPropertyChanged != null)
                ObjectPropertyChanged(this, args);
        }
        #endregion

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(
            IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // The base rules may be null; in that case the list holds only the rule added below.
            var entityRules = base.ExtendUIRules(uiRules);
            var allRules = new List<IUIBusinessRuleDescriptor>();
            if (entityRules != null)
                allRules.AddRange(entityRules);
            // Makes ImportFileName a required string. The rule is keyed to this facade's type and
            // property name, while FileName gets no such rule here.
            allRules.Add(new Framework.BusinessRules.UIBusinessRuleDescriptor(GetType(), "ImportFileName",
                                       "CommonBusinessRules.StringRequired",
                                       "CommonBusinessRules.StringRequired",
                                       new List<VALNEVIK.Huxley.API.Core.Validation.RuleParameter>()));
            // A new list is returned each call, so the base rules are never modified.
            return allRules;
        }

        /// <summary>
        /// Unlike the other properties, this value is kept on the facade itself and never passed to
        /// the business object.
        /// </summary>
        public byte[] ChangeCtr { get; set; }
    }
}
