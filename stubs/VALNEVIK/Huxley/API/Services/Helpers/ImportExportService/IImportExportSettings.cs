// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.CompanyFile.ImportExport;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService.ExportField;

namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// What an import or export works on: the file, its kind and layout, the export criteria and fields, and for an import the mappings of columns to properties and what importing gave.
    /// </summary>
    public interface IImportExportSettings
    {
        string FileName { get; set; }

        ImportExportOperation ImportExportOperation { get; set; }

        Type DomainType { get; set; }

        ImportExportTypes ImportExportType { get; set; }

        ImportExportSubTypes ImportExportSubType { get; set; }

        ImportExportFormat ImportExportFormat { get; set; }

        ImportExportFirstLine ImportExportFirstLine { get; set; }

        bool? OnlineInvoicePayment { get; set; }

        bool? ApplySurcharge { get; set; }

        IList<IExportField> ExportFields { get; set; }

        IExportCriteria ExportCriteria { get; set; }

        ImportMetadata ImportMetadata { get; set; }

        IRetailManagerImportService ImportRetailManagerService { get; }

        IReceiveFromAccountantService ReceiveFromAccountantService { get; }

        bool SuppressChanges { get; set; }

        DuplicateCheckMode ImportDuplicateCheckMode { get; set; }

        IdentifyBy ImportIdentifyBy { get; set; }

        string ImportFileName { get; set; }

        int ImportFileLines { get; set; }

        string ImportLogFileName { get; set; }

        ImportExportTypes ImportType { get; set; }

        ImportExportSubTypes ImportSubType { get; set; }

        ImportExportFormat ImportFileFormat { get; set; }

        ImportExportFirstLine ImportFirstLineContent { get; set; }

        ImportFileVersion ImportFileVersion { get; set; }

        IList<ImportPropertyMapping> ImportHeaders { get; }

        IList<ImportPropertyMapping> ImportMappings { get; }

        IList<IImportResult> ImportResults { get; }

        int ImportRecordsWithoutError { get; }

        int ImportRecordsSkipped { get; }

        int ImportRecordsWithWarning { get; }

        void ResetMappings();

        void UpdateMapping(string property, int columnIndex, string columnHeader);
    }
}
