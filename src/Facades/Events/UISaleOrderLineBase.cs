/*
 * Common facade for the header, subtotal and detail lines of a sale order, pairing the line
 * business object with the owning UISaleOrder. InjectParentUIOrder supplies that parent. Until it
 * is called, IsForeignSale is false, ParentExchangeRate is 1, and the subtotal tax members fall
 * back to null or zero. LineType and IsDetail are derived from the runtime class name, and
 * ParentContainer is reached through the UI context, not through the parent order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Fundamentals.Attributes;
using VALNEVIK.Huxley.UI.API.Badges;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Decorators.SupportClasses;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
  public class UISaleOrderLineBase : UIEntity<ISaleOrderLineBase>, IUIEnterSalesLineBase
  {
    #region local fields

    private string _defaultDescription;

    protected UISaleOrder _parentSale;

    #endregion

    #region constructors

    public UISaleOrderLineBase()
    {
    }

    public UISaleOrderLineBase(ISaleOrderLineBase saleLine)
      : base(saleLine)
    {
    }

    public bool IsForeignSale
    {
      get
      {
        return _parentSale != null && _parentSale.ForeignCurrencyId.HasValue;
      }
    }

    public decimal ParentExchangeRate
    {
      get
      {
        // Example: a line with no parent and a parent with no exchange rate both give 1.
        return _parentSale != null
          ? _parentSale.CurrencyExchangeRate.GetValueOrDefault(decimal.One)
          : decimal.One;
      }
    }

    public string Description
    {
      get
      {
        return BusinessObject.Description;
      }
      set
      {
        BusinessObject.Description = value;
      }
    }

    public string DefaultDescription
    {
      get
      {
        return _defaultDescription;
      }
      set
      {
        // The default is read back from Description after writing it, so it matches what the
        // business object kept.
        Description = value;
        _defaultDescription = Description;
      }
    }

    #endregion constructors

    public void InjectParentUIOrder(UISaleOrder orderObject)
    {
      _parentSale = orderObject;
    }

    protected UISaleOrder ParentSale
    {
      get
      {
        return _parentSale;
      }
    }

    #region ---

    protected IEnterSaleContext ParentContext
    {
      get
      {
        return Context as IEnterSaleContext;
      }
    }

    protected ISaleOrderContainer ParentContainer
    {
      get
      {
        if (ParentContext == null) { return null; }

        // Throws if the enter-sale context is not a sale container context. Returns null if the
        // container is not a sale order container.
        return ((IUIContainerContext<ISaleContainer>)ParentContext).GetContainerObject() as ISaleOrderContainer;
      }
    }

    #endregion ---
    
    [DoNotSerializeExplicit]
    public EnterSalesLineTypes LineType
    {
      get
      {
        string text = GetType().Name;
        // Header is tested before SubTotal, so UISaleOrderHeaderLine maps to Header,
        // UISaleOrderSubTotalLine to SubTotal and every other class name to Details. Renaming a
        // class changes the result.
        if (text.Contains("Header"))
          return EnterSalesLineTypes.Header;
        if (text.Contains("SubTotal"))
          return EnterSalesLineTypes.SubTotal;
        return EnterSalesLineTypes.Details;
      }
    }

    // Following cherrypick project DO NOT TOUCH
    [DoNotSerializeExplicit]    
    public bool IsDetail
    {
      get
      {
        return this.LineType == EnterSalesLineTypes.Details;
      }
    }

    /// <summary>
    /// Exposes the wrapped line untyped, so code working through IUIEnterSalesLineBase can reach it
    /// without knowing which line base holds it.
    /// </summary>
    object IUIEnterSalesLineBase.BusinessObject
    {
      get { return this.BusinessObject; }
    }
  }
}
