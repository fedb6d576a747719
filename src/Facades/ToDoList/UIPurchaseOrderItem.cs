/*
 * Presents one purchase order row as a checkable to-do item. Most fields are forwarded unchanged.
 * BalanceDueForeign is the exception: it hides the foreign balance whenever the order has no
 * foreign currency code.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.ToDoList
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UIPurchaseOrderItem : UIObject<IPurchaseOrderList>, IUICheckable
  {
    public UIPurchaseOrderItem(IPurchaseOrderList purchaseOrderItem) : base(purchaseOrderItem)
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

    [BusinessEntityPropertyMapping("EventId")]
    public string PurchaseOrderNumber
    {
      get
      {
        return BusinessObject.EventId;
      }
    }

    /// <summary>
    /// A null promised date is passed on as is.
    /// </summary>
    public DateTime? PromisedDate
    {
      get
      {
        return BusinessObject.PromisedDate;
      }
    }

    public decimal BalanceDue
    {
      get
      {
        return BusinessObject.BalanceDue;
      }
    }

    public decimal? BalanceDueForeign
    {
      get
      {
        // A null, empty or whitespace code gives null even when the entity holds a foreign
        // balance. For example, code "" with a foreign balance of 50 gives null, while code "EUR"
        // gives 50.
        return string.IsNullOrWhiteSpace(BusinessObject.ForeignCurrencyCode) ? (decimal?)null : BusinessObject.BalanceDueForeign;
      }
    }

    public string ForeignCurrencyCode
    {    
      get
      {
        return BusinessObject.ForeignCurrencyCode;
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
