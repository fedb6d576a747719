namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A container context that also saves: the screen fills the container, the service
    /// processes it, and success or validation messages are reported back.
    /// </summary>
    public interface IUIContainerProcessContext<TContainerType> : IUIContainerContext<TContainerType>
    {
        event SetContainerContentsDelgate SetContainerContents;

        event ProcessValidationMessageDelegate ProcessValidationMessages;

        event ProcessContainerSuccessDelegate ProcessContainerSuccess;

        SaveResult ProcessContainerObject();
    }
}
