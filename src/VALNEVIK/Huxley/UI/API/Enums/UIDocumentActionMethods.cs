using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Converts between the business document action and the one shown on screen; both share
    /// their values.
    /// </summary>
    public static class UIDocumentActionMethods
    {
        public static UIDocumentAction ConvertDocumentActionToUIDocumentAction(this DocumentAction documentAction)
        {
            return (UIDocumentAction)(int)documentAction;
        }

        public static DocumentAction ConvertUIDocumentActionToDocumentAction(this UIDocumentAction documentAction)
        {
            return (DocumentAction)(int)documentAction;
        }
    }
}
