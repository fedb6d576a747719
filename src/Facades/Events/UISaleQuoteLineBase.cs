/*
 * Base facade for sale quote lines, holding the line business object and the owning UISaleQuote
 * set by InjectParentUIQuote. Without that parent, IsForeignSale is false and ParentExchangeRate
 * is 1. LineType and IsDetail come from the runtime class name. ParentContainer goes through the
 * UI context and yields null when the context is not an enter-sale context or the container is not
 * a quote container.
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
  public class UISaleQuoteLineBase : UIEntity<ISaleQuoteLineBase>, IUIEnterSalesLineBase
  {
    #region local fields

    private string _defaultDescription;

    protected UISaleQuote _parentSale;

    #endregion

    #region constructors

    public UISaleQuoteLineBase()
    {
    }

    public UISaleQuoteLineBase(ISaleQuoteLineBase saleLine)
      : base(saleLine)
    {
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
        // A missing parent and a parent with a null rate both give 1, so amounts scaled by it stay
        // unchanged.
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
        // Reads Description back after writing it, so the stored default is the value the business
        // object actually keeps.
        Description = value;
        _defaultDescription = Description;
      }
    }

    #endregion --

    #endregion constructors

    public void InjectParentUIQuote(UISaleQuote quoteObject)
    {
      _parentSale = quoteObject;
    }

    protected UISaleQuote ParentSale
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

    protected ISaleQuoteContainer ParentContainer
    {
      get
      {
        if (ParentContext == null) { return null; }

        // The hard cast throws when the enter-sale context is not also a sale container context.
        return ((IUIContainerContext<ISaleContainer>)ParentContext).GetContainerObject() as ISaleQuoteContainer;
      }
    }

    #endregion
    
    [DoNotSerializeExplicit]
    public EnterSalesLineTypes LineType
    {
      get
      {
        string text = GetType().Name;
        // Checked in this order: UISaleQuoteHeaderLine gives Header, UISaleQuoteSubTotalLine gives
        // SubTotal, and any other name gives Details. Renaming a class changes its line type.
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
