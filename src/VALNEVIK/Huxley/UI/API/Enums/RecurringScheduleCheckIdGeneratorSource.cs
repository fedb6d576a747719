namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Where the number of a recorded recurring transaction comes from.
    /// </summary>
    public enum RecurringScheduleCheckIdGeneratorSource
    {
        CentrallyGeneratedByApplication,
        GeneratedByConfigurationSettings,
    }
}
