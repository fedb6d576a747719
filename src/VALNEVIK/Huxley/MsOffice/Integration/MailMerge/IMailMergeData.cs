namespace VALNEVIK.Huxley.MsOffice.Integration.MailMerge
{
    /// <summary>
    /// A row of mail merge data: its properties marked with <see cref="MailMergeFieldFormatAttribute"/>
    /// are the merge fields.
    /// </summary>
    public interface IMailMergeData
    {
    }
}
