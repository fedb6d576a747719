namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The company's profile for sending e-mail.
    /// </summary>
    public interface IUICompanySendEmailProfile
    {
    }
}
