namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// The reviews the company data auditor runs.
    /// </summary>
    public enum CompanyDataAuditorReviewOptions
    {
    }
}
