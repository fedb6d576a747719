/*
 * Carries an export run's folder, log name, form categories and forms, plus its per-form results,
 * and derives the checked forms and the exported and skipped counts from them.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExportForms;

using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportFormsService;
using CustomForms;

public class ExportFormsSettings : IExportFormsSettings
{
    public string FolderPath { get; set; }

    public string LogFileName { get; set; }

    public IEnumerable<UIFormCategory> FormCategories { get; set; }

    public IEnumerable<UICustomFormSummary> AllForms { get; set; }

    /// <summary>
    /// Filtered lazily, so it follows later Checked changes; a null AllForms yields an empty
    /// sequence.
    /// </summary>
    public IEnumerable<UICustomFormSummary> SelectedForms =>
        AllForms == null ? Enumerable.Empty<UICustomFormSummary>() : AllForms.Where(x => x.Checked);

    public IEnumerable<IExportFormResult> ExportResults { get; set; }

    public int NumberOfExportedForms => ExportResults == null ? 0 : ExportResults.Count(x => x.IsExported);

    public int NumberOfSkippedForms => ExportResults == null ? 0 : ExportResults.Count(x => !x.IsExported);
}
