/*
 * Shows a schedule list entity as a reminder row, renaming its fields for display: Name becomes
 * Transaction, NextDue becomes DueDate, TemplateAmount becomes Amount and Type becomes
 * ScheduleType. It wraps the same entity type as UIRecurringScheduleItem but is not checkable and
 * has no identity override.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System;
using System.Diagnostics.CodeAnalysis;

namespace VALNEVIK.Huxley.UI.Model.Facades.ToDoList
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UIReminderItem : UIObject<IScheduleList>
  {
    public UIReminderItem(IScheduleList reminderItem): base(reminderItem)
    {
    }

    public string Transaction
    {
      get
      {
        return BusinessObject.Name;
      }
    }

    public int Id
    {
      get
      {
        return BusinessObject.Id;
      }
    }

    /// <summary>
    /// Null whenever the entity's NextDue is null.
    /// </summary>
    public DateTime? DueDate
    {
      get
      {
        return BusinessObject.NextDue;
      }
    }

    public decimal Amount
    {
      get
      {
        return BusinessObject.TemplateAmount;
      }
    }

    public ScheduleType ScheduleType
    {
      get
      {
        return BusinessObject.Type;
      }
    }
  }
}
