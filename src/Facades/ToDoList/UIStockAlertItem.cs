/*
 * Wraps one stock alert row as a checkable to-do item. The constructor decides once whether the
 * row starts read-only. The supplier card is looked up from SupplierId on first access and kept in
 * a field, and SupplierName reuses that lookup. Quantities pass straight through: OnHand is a
 * double, while OnOrder and Committed are decimals.
 */
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Facades.ToDoList
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
  public class UIStockAlertItem : UIObject<IStockAlertList>, IUICheckable
  {
    public UIStockAlertItem(IStockAlertList stockAlertItem) : base(stockAlertItem)
    {
      // Because && binds tighter than ||, ReadOnly is set when the item is an order with
      // SupplierId 0, or when it is neither a build nor an order. For example, IsOrder true with
      // SupplierId 0 gives read-only, while IsBuild true with IsOrder false stays editable.
      // ReadOnly has a public setter, so it can still be changed later.
      if (stockAlertItem.IsOrder && stockAlertItem.SupplierId == 0 || !stockAlertItem.IsBuild && !stockAlertItem.IsOrder)
        ReadOnly = true;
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

    public bool IsOrder
    {
      get
      {
        return BusinessObject.IsOrder;
      }
    }

    public bool IsBuild
    {
      get
      {
        return BusinessObject.IsBuild;
      }
    }

    public double OnHand
    {
      get
      {
        return BusinessObject.OnHand;
      }
    }

    public decimal OnOrder
    {
      get
      {
        return BusinessObject.OnOrder;
      }
    }

    public decimal Committed
    {
      get
      {
        return BusinessObject.Committed;
      }
    }

    public int SupplierId
    {
      get
      {
        return BusinessObject.SupplierId;
      }
    }

    public string SupplierName
    {
      get
      {
        // Returns an empty string rather than null when the lookup yields no card.
        return Card == null ? string.Empty : Card.CardName;
      }
    }

    private UICardLookup _card;
    [BusinessEntityPropertyMapping("SupplierId")]
    public UICardLookup Card
    {
      get
      {
        // The lookup is built once and cached. A null result is not cached, though, so the lookup
        // runs again on each read until it returns a card.
        return _card ?? (_card = BuildLookup<UICardLookup, ICardLookup>(BusinessObject.SupplierId));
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
