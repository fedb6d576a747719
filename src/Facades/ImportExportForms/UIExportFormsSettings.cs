/*
 * Wraps an ExportFormsSettings for the UI, passing most members straight to the wrapped object,
 * with only FolderPath writable through the wrapper. It adds AvailableForms, the forms whose
 * category is checked, built once and cached until UpdateAvailableForms clears it, so callers must
 * call that after changing category checks.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExportForms;

using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportFormsService;
using Base;
using CustomForms;
using RF.API.FormTemplates;

public class UIExportFormsSettings : UIObject<ExportFormsSettings>, IExportFormsSettings
{
    /// <summary>
    /// Cache for AvailableForms; null means it is not yet built.
    /// </summary>
    private IList<UICustomFormSummary> _availableForms;

    public UIExportFormsSettings(ExportFormsSettings busObj)
        : base(busObj) { }

    public string FolderPath
    {
        get => BusinessObject.FolderPath;
        set => BusinessObject.FolderPath = value;
    }

    public string LogFileName => BusinessObject.LogFileName;

    public IEnumerable<UIFormCategory> FormCategories => BusinessObject.FormCategories;

    public IList<UICustomFormSummary> AvailableForms
    {
        get
        {
            if (_availableForms == null)
            {
                // Deferred query, evaluated per form by Contains during the ToList below, so it
                // reads the category checks as they are at build time.
                var selectedCategory = FormCategories
                    .Where(fc => fc.Checked)
                    .Select(i => i.Category);

                // Null entries in AllForms are dropped; a null AllForms gives no forms.
                _availableForms = (AllForms ?? Enumerable.Empty<UICustomFormSummary>())
                    .Where(x => x != null && selectedCategory.Contains(x.FormCategory))
                    .ToList();
            }

            return _availableForms;
        }
    }

    public IEnumerable<UICustomFormSummary> AllForms => BusinessObject.AllForms;

    public IEnumerable<UICustomFormSummary> SelectedForms => BusinessObject.SelectedForms;

    public IEnumerable<IExportFormResult> ExportResults => BusinessObject.ExportResults;

    public int NumberOfExportedForms => BusinessObject.NumberOfExportedForms;

    public int NumberOfSkippedForms => BusinessObject.NumberOfSkippedForms;

    /// <summary>
    /// The next AvailableForms read rebuilds the list from the current category checks.
    /// </summary>
    public void UpdateAvailableForms() => _availableForms = null;
}
