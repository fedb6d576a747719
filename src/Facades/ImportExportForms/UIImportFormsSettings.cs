/*
 * Wraps an ImportFormsSettings for the UI and forwards each member to it. FolderPath and
 * ImportDuplicateCheckMode are read-write and write straight through to the wrapped object, while
 * the log name, results and the three result counts are read-only views that reflect whatever the
 * wrapped object holds at read time.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExportForms;

using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.CompanyFile.ImportExport;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportFormsService;
using Base;

public class UIImportFormsSettings : UIObject<ImportFormsSettings>, IImportFormsSettings
{
    public UIImportFormsSettings(ImportFormsSettings busObj)
        : base(busObj) { }

    public string FolderPath
    {
        get => BusinessObject.FolderPath;
        set => BusinessObject.FolderPath = value;
    }

    public string LogFileName => BusinessObject.LogFileName;

    public DuplicateCheckMode ImportDuplicateCheckMode
    {
        get => BusinessObject.ImportDuplicateCheckMode;
        set => BusinessObject.ImportDuplicateCheckMode = value;
    }

    public IEnumerable<IImportFormResult> ImportResults => BusinessObject.ImportResults;

    public int NumberOfFormsImportedWithoutErrors => BusinessObject.NumberOfFormsImportedWithoutErrors;

    public int NumberOfFormsImportedWithWarnings => BusinessObject.NumberOfFormsImportedWithWarnings;

    public int NumberOfSkippedForms => BusinessObject.NumberOfSkippedForms;
}
