namespace VALNEVIK.Huxley.UI.Model.Facades.ActivationAndConfirmation
{
    /// <summary>
    /// The old and new serial numbers of a serial number change.
    /// </summary>
    public interface IChangeSerialNumberSettings
    {
        string OldSerialNumber { get; set; }
        
        string SerialNumber { get; set; }
    }
}
