/*
 * Carries a notification window title and a link URI for in-product messaging. Both are set once
 * in the constructor and are read-only afterwards through private setters.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Update
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UIInProductMessagingNotification : UIObject, IUIInProductMessagingNotification
  {
    public string TitleNotificationWindow { get; private set; }
    public Uri HyperlinkUrl { get; private set; }

    /// <summary>
    /// The link arrives as an already-built Uri, so no string parsing happens here.
    /// </summary>
    public UIInProductMessagingNotification(string titleWindow, Uri urlVersion)
    {
      HyperlinkUrl = urlVersion;
      TitleNotificationWindow = titleWindow;
    }
  }
}
