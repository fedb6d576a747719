namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Tells listeners that a property's validation result changed after an edit.
    /// </summary>
    public delegate void ValidationStatusChangedHandler(IUIValidationResult result, bool isBackground);
}
