/*
 * Carries an import run's folder, log name and duplicate-check mode, plus its per-form results,
 * and counts those results by result type.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExportForms;

using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Services.CompanyFile.ImportExport;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportFormsService;

public class ImportFormsSettings : IImportFormsSettings
{
    public string FolderPath { get; set; }

    public string LogFileName { get; set; }

    public DuplicateCheckMode ImportDuplicateCheckMode { get; set; }

    public IEnumerable<IImportFormResult> ImportResults { get; set; }

    /// <summary>
    /// Each count matches one ImportResultType value, so results of any other type fall in none of
    /// the three counts; a null ImportResults gives zero for all.
    /// </summary>
    public int NumberOfFormsImportedWithoutErrors =>
        ImportResults == null ? 0 : ImportResults.Count(x => x.ResultType == ImportResultType.Success);

    public int NumberOfFormsImportedWithWarnings =>
        ImportResults == null ? 0 : ImportResults.Count(x => x.ResultType == ImportResultType.Success_with_warnings);

    public int NumberOfSkippedForms =>
        ImportResults == null ? 0 : ImportResults.Count(x => x.ResultType == ImportResultType.Skipped);
}
