/*
 * Declares tax-information list items that recalculate their tax amount and taxable amount and
 * expose their tax components, a list that yields those items, and a delegate for reporting a
 * removed UI object.
 */
using System.Collections.Generic;

using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public interface IUITaxInfomationListItem
    {
        void CalculateTaxAmount();
        void CalculateTaxableAmount();
        UITaxTransactionComponentList TaxComponents { get; }
        decimal TaxableAmount { get; }
    }
    public interface IUITaxInformationList
    {
        IEnumerable<IUITaxInfomationListItem> GetListItems();
    }
    public delegate void ItemRemovedDelegate(VALNEVIK.Huxley.UI.Model.Facades.Base.UIObject item);
}
