/*
 * Wraps one sale order row for the to-do list as a checkable item and forwards its fields from the
 * business object. The foreign-currency balance is shown only when the order carries a non-blank
 * currency code, the same rule UIPurchaseOrderItem uses.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.ToDoList
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UISaleOrderItem : UIObject<ISaleOrderList>, IUICheckable
  {
    public UISaleOrderItem(ISaleOrderList saleOrderItem) : base(saleOrderItem)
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
    /// The sale order number shown is the entity's EventId string, and the attribute records that
    /// mapping.
    /// </summary>
    [BusinessEntityPropertyMapping("EventId")]
    public string SaleOrderNumber
    {
      get
      {
        return BusinessObject.EventId;
      }
    }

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
        // A blank or whitespace code masks the foreign balance as null. With code "USD" and a
        // foreign balance of 120, the getter returns 120.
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
