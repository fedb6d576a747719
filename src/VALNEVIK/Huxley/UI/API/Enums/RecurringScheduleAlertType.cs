namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Whether a recurring transaction is recorded by itself when due or the user is reminded.
    /// </summary>
    public enum RecurringScheduleAlertType
    {
        RecordAutomatically,
        RemindMeToRecord,
    }
}
