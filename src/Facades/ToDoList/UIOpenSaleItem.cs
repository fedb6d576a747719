/*
 * Wraps one open sale row for the to-do list as a checkable item. It forwards the id, name,
 * overdue value, invoice number, due date, balance and card id unchanged from the business object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.ToDoList
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UIOpenSaleItem : UIObject<IOpenSaleList>, IUICheckable
  {
    public UIOpenSaleItem(IOpenSaleList openSaleItem) : base(openSaleItem)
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

    public int Overdue
    {
      get
      {
        return BusinessObject.Overdue;
      }
    }

    /// <summary>
    /// The invoice number shown is the entity's EventId string, and the attribute records that
    /// mapping.
    /// </summary>
    [BusinessEntityPropertyMapping("EventId")]
    public string InvoiceNumber
    {
      get
      {
        return BusinessObject.EventId;
      }
    }

    public DateTime DueDate
    {
      get
      {
        return BusinessObject.DueDate;
      }
    }

    public decimal BalanceDue
    {
      get
      {
        return BusinessObject.BalanceDue;
      }
    }

    public int CardId
    {
      get
      {
        return BusinessObject.CardId;
      }
    }


    #region IUICheckable Members

    /// <summary>
    /// Returns the row Id as the identity. Checked and ReadOnly below are plain auto-properties
    /// that are kept only on this wrapper.
    /// </summary>
    public override int? GetIdentity()
    {
      return Id;
    }

    public bool Checked { get; set; }
    public bool ReadOnly { get; set; }

    #endregion
  }
}
