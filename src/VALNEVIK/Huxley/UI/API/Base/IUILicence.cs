namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// What every licence shows: serial number, user limit and product version.
    /// </summary>
    public interface IUILicence
    {
        string SerialNumber { get; }
    }
}
