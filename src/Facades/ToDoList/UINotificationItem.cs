/*
 * Shows an event created from a recurring transaction template as a read-only notification row.
 * The raw enum values for action type and alert sit beside their localised text, which is resolved
 * through the context's product profile on every read. Amount wraps the business object's amount
 * in a UIAmount through the base BuildUIObject helper.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Utilities;
using System;
using System.Diagnostics.CodeAnalysis;

namespace VALNEVIK.Huxley.UI.Model.Facades.ToDoList
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UINotificationItem : UIObject<IEventCreatedFromTemplate>
  {
    public UINotificationItem(IEventCreatedFromTemplate eventCreatedFromTemplate):base(eventCreatedFromTemplate)
    {
    }

    /// <summary>
    /// The transaction text shown is the business object's memo.
    /// </summary>
    public string Transaction
    {
      get
      {
        return BusinessObject.Memo;
      }
    }

    public ActionTemplateType ActionType
    {
      get
      {
        return BusinessObject.ActionType;
      }
    }

    public string ActionTypeString
    {
      get
      {
        return ActionType.GetLocalisedText(Context.ProductProfile);
      }
    }

    public AlertType Alert
    {
      get
      {
        return BusinessObject.Alert;
      }
    }

    public string AlertString
    {
      get
      {
        return Alert.GetLocalisedText(Context.ProductProfile);
      }
    }

    public DateTime? LastPosted
    {
      get
      {
        return BusinessObject.LastPosted;
      }
    }

    public IUIAmount Amount
    {
      get
      {
        // No field here caches the result, so each read calls BuildUIObject again.
        return BuildUIObject<IAmount, UIAmount>(BusinessObject.Amount);
      }
    }

    /// <summary>
    /// Exposes the underlying event's id under a different property name.
    /// </summary>
    public int BusinessEventId
    {
      get
      {
        return BusinessObject.EventId;
      }
    }
  }
}
