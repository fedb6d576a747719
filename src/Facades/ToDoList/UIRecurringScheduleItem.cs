/*
 * Wraps one recurring schedule row for the to-do list as a checkable item. Besides forwarding the
 * schedule's fields, it offers FrequencyText, which turns the frequency enum into localised text
 * through the context's product profile. Overdue, LastPosted and NextDue are nullable and pass
 * through unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.ToDoList
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UIRecurringScheduleItem : UIObject<IScheduleList>, IUICheckable
  {
    public UIRecurringScheduleItem(IScheduleList recurringScheduleItem) : base(recurringScheduleItem)
    {
    }

    public int Id
    {
      get
      {
        return BusinessObject.Id;
      }
    }

    public string Name
    {
      get
      {
        return BusinessObject.Name;
      }
    }

    /// <summary>
    /// This is nullable here, unlike the int Overdue on the open sale and open purchase rows.
    /// </summary>
    public int? Overdue
    {
      get
      {
        return BusinessObject.Overdue;
      }
    }

    public ScheduleFrequency Frequency
    {
      get
      {
        return BusinessObject.Frequency;
      }
    }

    public string FrequencyText
    {
      get
      {
        // The text is resolved on every read and is not cached.
        return Frequency.GetLocalisedText(Context.ProductProfile);
      }
    }

    public DateTime? LastPosted
    {
      get
      {
        return BusinessObject.LastPosted;
      }
    }

    public DateTime? NextDue
    {
      get
      {
        return BusinessObject.NextDue;
      }
    }

    public ScheduleType Type
    {
      get
      {
        return BusinessObject.Type;
      }
    }

    public int ActionId
    {
      get
      {
        return BusinessObject.ActionId;
      }
    }

    /// <summary>
    /// TemplateType and TemplateAmount come straight from the entity with no conversion.
    /// </summary>
    public TemplateType TemplateType
    {
      get
      {
        return BusinessObject.TemplateType;
      }
    }

    public decimal TemplateAmount
    {
      get
      {
        return BusinessObject.TemplateAmount;
      }
    }

    /// <summary>
    /// The identity is the row Id, so it is never null.
    /// </summary>
    public override int? GetIdentity()
    {
      return Id;
    }

    public bool Checked { get; set; }
    public bool ReadOnly { get; set; }
  }
}
