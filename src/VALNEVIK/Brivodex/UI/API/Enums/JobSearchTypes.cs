namespace VALNEVIK.Brivodex.UI.API.Enums
{
    /// <summary>
    /// Which jobs a transaction search covers.
    /// </summary>
    public enum JobSearchTypes
    {
        SingleJob,
        AllJobs,
    }
}
