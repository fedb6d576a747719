namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Whether property changes are being tracked.
    /// </summary>
    public enum TrackPropertyChangeState
    {
        Active,
        Suspended
    }
}
