/*
 * Declares the delegate for handlers of UI property change events.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public delegate void UIPropertyChangedEventHandler(object sender, UIPropertyChangedEventArgs e);
}
