/*
 * Wraps one open purchase row for the to-do list as a checkable item. Amounts, dates and currency
 * values are passed straight through from the business object. The foreign balance, currency id
 * and currency code are returned as given, whereas UIPurchaseOrderItem nulls its foreign balance
 * when the currency code is blank.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.ToDoList
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UIOpenPurchaseItem : UIObject<IOpenPurchaseList>, IUICheckable
  {
    public UIOpenPurchaseItem(IOpenPurchaseList openPurchaseItem) : base(openPurchaseItem)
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

    public int DiscountDue
    {
      get
      {
        return BusinessObject.DiscountDue;
      }
    }
    /// <summary>
    /// The attribute records that this property maps to the entity's EventId. That string is
    /// returned unchanged as the purchase order number.
    /// </summary>
    [BusinessEntityPropertyMapping("EventId")]
    public string PurchaseOrderNumber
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

    /// <summary>
    /// BalanceDueForeign, ForeignCurrencyId and ForeignCurrencyCode all come straight from the
    /// entity, with no check against each other.
    /// </summary>
    public decimal? BalanceDueForeign
    {
      get
      {
        return BusinessObject.BalanceDueForeign;
      }
    }

    public int? ForeignCurrencyId
    {
      get
      {
        return BusinessObject.ForeignCurrencyId;
      }
    } 
    
    public string ForeignCurrencyCode
    {
      get
      {
        return BusinessObject.ForeignCurrencyCode;
      }
    }
      
    public int CardId
    {
      get
      {
        return BusinessObject.CardId;
      }
    }

    /// <summary>
    /// The identity is the row Id, so it is never null.
    /// </summary>
    public override int? GetIdentity()
    {
      return Id;
    }

    /// <summary>
    /// Checked and ReadOnly live only on this wrapper and start as false.
    /// </summary>
    public bool Checked { get; set; }
    public bool ReadOnly { get; set; }
  }
}
