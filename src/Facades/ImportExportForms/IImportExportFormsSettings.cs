/*
 * Declares the settings and results of exporting and importing custom forms. Export settings carry
 * a folder, a log file name, the available categories, all forms and the selected subset, per-form
 * results, and counts of exported and skipped forms. Import settings carry a folder, a log file
 * name, a duplicate-check mode, per-form results, and counts split into clean imports, imports
 * with warnings and skipped forms.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.CompanyFile.ImportExport;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportFormsService;
using VALNEVIK.Huxley.UI.Model.Facades.CustomForms;

namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExportForms
{
    public interface IExportFormsSettings
    {
        string FolderPath { get;  }
        string LogFileName { get; }
        IEnumerable<UIFormCategory> FormCategories { get; }
        IEnumerable<UICustomFormSummary> AllForms { get; }
        IEnumerable<UICustomFormSummary> SelectedForms { get; }
        IEnumerable<IExportFormResult> ExportResults { get; }
        int NumberOfExportedForms { get; }
        int NumberOfSkippedForms { get; }
    }

    public interface IImportFormsSettings
    {
        string FolderPath { get; }
        string LogFileName { get; }
        /// <summary>
        /// The duplicate-check mode is the only settable member across both contracts.
        /// </summary>
        DuplicateCheckMode ImportDuplicateCheckMode { get; set; }
        IEnumerable<IImportFormResult> ImportResults { get; }
        int NumberOfFormsImportedWithoutErrors { get; }
        int NumberOfFormsImportedWithWarnings { get; }
        int NumberOfSkippedForms { get; }
    }
}
