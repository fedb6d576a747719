namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// How a serial number change ended.
    /// </summary>
    public enum ChangeSerialNumberReturnStatus
    {
        None,
    }
}
