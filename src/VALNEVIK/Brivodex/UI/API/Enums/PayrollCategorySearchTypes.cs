namespace VALNEVIK.Brivodex.UI.API.Enums
{
    /// <summary>
    /// Which payroll categories a transaction search covers.
    /// </summary>
    public enum PayrollCategorySearchTypes
    {
        SinglePayrollCategory,
        AllPayrollCategories,
    }
}
