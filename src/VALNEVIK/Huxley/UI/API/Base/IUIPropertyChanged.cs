namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Raises a notice when a wrapped property changes.
    /// </summary>
    public interface IUIPropertyChanged
    {
        event UIPropertyChangedEventHandler UIPropertyChanged;
    }
}
