namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// The state of one company data auditor review.
    /// </summary>
    public enum CompanyDataAuditorReviewState
    {
    }
}
