namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// When the user is alerted about a recurring transaction.
    /// </summary>
    public enum RecurringScheduleAlertOptions
    {
        NoAlert,
        AlertDueToday,
        OverdueAlert,
    }
}
