/*
 * Shared facade for the header, subtotal and detail lines of a sale event, pairing the line
 * business object with the owning UISaleEvent. The parent must be injected with
 * InjectParentUIEvent before IsForeignSale, ParentExchangeRate or the subclasses' tax figures
 * return anything other than their defaults. The line type is not stored but derived from the
 * runtime class name. The parent container is reached through the UI context rather than through
 * the parent sale.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Fundamentals.Attributes;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Common;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
  public class UISaleEventLineBase : UIEntity<ISaleEventLineBase>, IUIEnterSalesLineBase
  {
    #region local fields

    private string _defaultDescription;

    protected UISaleEvent _parentSale;

    #endregion

    #region constructors

    public UISaleEventLineBase()
    {

    }

    public UISaleEventLineBase(ISaleEventLineBase saleLine)
      : base(saleLine)
    {
      // Set once the base constructor has run with the line, so facades built from a line start
      // with the inherited UI property change suppression switched on.
      SuppressUIPropertyChanged = true;
    }

    #region ---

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
        // Falls back to 1 both when no parent is injected and when the parent's rate is null, so
        // amounts scaled by it stay unchanged.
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
        // Writes through Description and then reads it back, so the stored default is whatever the
        // business object holds after the assignment.
        Description = value;
        _defaultDescription = Description;
      }
    }

    #endregion ---

    #endregion constructors

    public void InjectParentUIEvent(UISaleEvent eventObject)
    {
      _parentSale = eventObject;
    }

    protected UISaleEvent ParentSale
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

    protected ISaleEventContainer ParentContainer
    {
      get
      {
        if (ParentContext == null) { return null; }

        // The hard cast throws if the enter-sale context is not also a sale container context. The
        // as cast gives null when the container is not a sale event container.
        return ((IUIContainerContext<ISaleContainer>)ParentContext).GetContainerObject() as ISaleEventContainer;
      }
    }

    #endregion ---

    [DoNotSerializeExplicit]
    public EnterSalesLineTypes LineType
    {
      get
      {
        // Because the type comes from the class name, renaming a subclass changes its line type.
        // Header is tested first, so UISaleEventHeaderLine gives Header, UISaleEventSubTotalLine
        // gives SubTotal and any other name gives Details.
        string text = GetType().Name;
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
    object IUIEnterSalesLineBase.BusinessObject
    {
      get { return this.BusinessObject; }
    }
  }
}
