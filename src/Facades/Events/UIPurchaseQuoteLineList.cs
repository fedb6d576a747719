/*
 * Holds the lines of a purchase quote as UI wrappers around IPurchaseQuoteLineBase business
 * objects, picks a wrapper type for each business line and creates new lines by LayoutType through
 * the purchase quote service. A quote passed to InjectParentUIQuote reaches every existing line
 * and every line inserted later. Quote-wide changes to currency, occurred date and tax-exclusive
 * mode are applied to the financial lines here, with a Reset after the tax-related changes because
 * item-changed notifications are suppressed. Lines implementing IUITaxInfomationListItem are
 * exposed through IUITaxInformationList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VALNEVIK.Huxley.API.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseQuoteLineList : UIEntityList<UIPurchaseQuoteLineBase, IPurchaseQuoteLineBase>, IUITaxInformationList
    {
        /// <summary>
        /// Decides which kind of line GetNewBusinessObject creates; until set it holds the enum's
        /// zero value.
        /// </summary>
        private LayoutType _layoutType;
        /// <summary>
        /// Stays null until InjectParentUIQuote is called, so lines inserted before then are not
        /// linked to a quote by InsertItem.
        /// </summary>
        private UIPurchaseQuote _parent;
        public UIPurchaseQuoteLineList() : base() { }
        public UIPurchaseQuoteLineList(IList<IPurchaseQuoteLineBase> list) : base(list) { }

        /// <summary>
        /// Insert an item into the list.  If the Purchase quote object is set, it is then injected into the item.
        /// </summary>
        /// <param name="index">The list position to insert the item.</param>
        /// <param name="item">The list item being added.</param>
        protected override void InsertItem(int index, UIPurchaseQuoteLineBase item)
        {
            if (item != null)
            {
                base.InsertItem(index, item);
                // Runs after the base insert, so the item is already in the list when it is
                // linked; lines inserted before a quote exists are linked later by
                // InjectParentUIQuote.
                if (_parent != null) item.InjectParentUIQuote(_parent);
            }
        }

        /// <summary>
        /// Perform a remove of an item from the list.
        /// </summary>
        /// <param name="index">Index of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            var businessObject = this[index].BusinessObject;
            base.RemoveItem(index);
        }

        /// <summary>
        /// Suppress all events where the item of this list is being changed as reported by the list.
        /// All other list change events are passed on.
        /// </summary>
        /// <param name="e">List change argument.</param>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged)
            {
                base.OnListChanged(e);
            }
        }

        /// <summary>
        /// Gets a new <see cref="IPurchaseQuoteLineBase"/> object.
        /// </summary>
        /// <returns>One of the <see cref="IPurchaseQuoteLineBase"/> implemented objects.</returns>
        protected override IPurchaseQuoteLineBase GetNewBusinessObject()
        {
            IPurchaseQuoteService service = this.Context.CreateService<IPurchaseQuoteService>();

            // Unlike the purchase event list, item lines come back from the service as they are,
            // with no default location set and no amounts cleared. Any layout other than Items,
            // Professional or Miscellaneous falls back to a plain line.
            switch (LayoutType)
            {
                case LayoutType.Items:
                    return service.GetNewItemLine();
                case LayoutType.Professional:
                    return service.GetNewProfessionalLine();
                case LayoutType.Miscellaneous:
                    return service.GetNewMiscellaneousLine();
                default:
                    return service.GetNewLine();
            }
        }

        /// <summary>
        /// The checks run in order, so a business line matching several interfaces takes the first
        /// match. Plain, miscellaneous and professional lines all share UIPurchaseQuoteLine.
        /// </summary>
        protected override Type GetNewUIObjectType(IPurchaseQuoteLineBase businessObject)
        {
            if (businessObject is IPurchaseQuoteHeaderLine) { return typeof(UIPurchaseQuoteHeaderLine); }
            if (businessObject is IPurchaseQuoteSubTotalLine) { return typeof(UIPurchaseQuoteSubTotalLine); }
            if (businessObject is IPurchaseQuoteFreightLine) { return typeof(UIPurchaseQuoteFreightLine); }
            if (businessObject is IPurchaseQuoteItemLine) { return typeof(UIPurchaseQuoteItemLine); }
            if (businessObject is IPurchaseQuoteLine || businessObject is IPurchaseQuoteMiscellaneousLine 
				|| businessObject is IPurchaseQuoteProfessionalLine) { return typeof(UIPurchaseQuoteLine); }
            if(businessObject is IPurchaseQuoteFinancialLine) { return typeof(UIPurchaseQuoteFinancialLine); }

            return base.GetNewUIObjectType(businessObject);
        }

        /// <summary>
        /// Freight lines get a wrapper type above but are kept out of this list; every other line
        /// follows the base rule.
        /// </summary>
        protected override bool AllowedToIncludeInList(UIPurchaseQuoteLineBase uiObject)
        {
            if (uiObject is UIPurchaseQuoteFreightLine) return false;
            return base.AllowedToIncludeInList(uiObject);
        }

        public LayoutType LayoutType
        {
            get { return _layoutType; }
            set { _layoutType = value; }
        }

        /// <summary>
        /// Stores the quote for later inserts and passes it to every line already in the list.
        /// </summary>
        internal void InjectParentUIQuote(UIPurchaseQuote parent)
        {
            this._parent = parent;
            this.ForEach(x => x.InjectParentUIQuote(parent));
        }

        /// <summary>
        /// Recalculates the tax amounts of all financial lines.
        /// </summary>
        internal void RecalculateAllTax()
        {
            this.Cast<UIPurchaseQuoteLineBase>()
                .Where(x => x is UIPurchaseQuoteFinancialLine)
                .ForEach(x => ((UIPurchaseQuoteFinancialLine)x).CalculateTaxAmount());
            // One Reset stands in for the per-line changes that OnListChanged suppresses, so bound
            // views refresh once.
            InvokeListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
        }

        /// <summary>
        /// Only financial lines carry a date; unlike SetIsTaxExclusive, no Reset is raised
        /// afterwards.
        /// </summary>
        internal void SetDateOccurred(DateTime dateOccurred)
        {
            this.Cast<UIPurchaseQuoteLineBase>()
                .Where(x => x is UIPurchaseQuoteFinancialLine)
                .ForEach(x => ((UIPurchaseQuoteFinancialLine)x).DateOccurred = dateOccurred);
        }

        internal void SetIsTaxExclusive(bool isTaxExclusive)
        {
            this.Cast<UIPurchaseQuoteLineBase>()
                .Where(x => x is UIPurchaseQuoteFinancialLine)
                .ForEach(x => ((UIPurchaseQuoteFinancialLine)x).IsTaxExclusive = isTaxExclusive);
            InvokeListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
        }

        /// <summary>
        /// Adjusts each financial line after the quote's currency switches. Local to foreign copies
        /// local amounts into the foreign fields; foreign to local moves them back and clears the
        /// foreign fields; foreign to foreign recomputes local amounts and tax from the foreign
        /// values; local to local changes nothing. For example, foreign to local with AmountForeign
        /// 120 and UnitAmountForeign 12 ends with Amount 120, UnitAmount 12, AmountForeign 0 and
        /// UnitAmountForeign null.
        /// </summary>
        internal void HandleCurrencyChange(bool wasLocalCurrency, bool isLocalCurrency)
        {
            this.OfType<UIPurchaseQuoteFinancialLine>().ForEach(line =>
            {
                if (wasLocalCurrency && !isLocalCurrency)
                {
                   //copy forex amounts
                    var item = line as UIPurchaseQuoteItemLine;
                    if (item != null) { item.UnitAmountForeign = item.UnitAmount; }
                    line.AmountForeign = line.Amount;
                }
                if (!wasLocalCurrency && isLocalCurrency)
                {
                   //copy forex amounts
                    var amount = line.AmountForeign;
                    var item = line as UIPurchaseQuoteItemLine;
                    if (item != null)
                    {
                        var unitAmount = item.UnitAmountForeign;
                        item.UnitAmountForeign = null;
                        // A null foreign unit amount becomes a unit amount of 0.
                        item.UnitAmount = unitAmount.GetValueOrDefault();
                    }
                    line.AmountForeign = 0;
                    line.Amount = amount;
                }
                if (!wasLocalCurrency && !isLocalCurrency)
                {
                    //recalc amounts from foreign amounts
                    //take rate if rate changed
                    //also recalc tax
                    var item = line as UIPurchaseQuoteItemLine;
                    if (item != null)
                    {
                        item.CalculateUnitAmountFromUnitAmountForeign();
                    }
                    line.CalculateTaxAmount();
                    line.CalculateLocalAmountFromForeignAmount();
                }
            });
        }

        /// <summary>
        /// Lets every line, not only financial ones, react to the switch through its own
        /// OnCurrencyChanged; the list itself changes no amounts here.
        /// </summary>
        internal void OnCurrencyChange(bool wasLocalCurrency, bool isLocalCurrency)
        {
            this.ForEach(x => x.OnCurrencyChanged(wasLocalCurrency, isLocalCurrency));
        }

        /// <summary>
        /// Same recalculation as the foreign-to-foreign case of HandleCurrencyChange: unit amounts
        /// on item lines first, then tax and local amount on each financial line. No list
        /// notification is raised.
        /// </summary>
        internal void CalculateLocalAmountsFromForeignAmounts()
        {
            this.OfType<UIPurchaseQuoteItemLine>().ForEach(line => line.CalculateUnitAmountFromUnitAmountForeign());
            this.OfType<UIPurchaseQuoteFinancialLine>().ForEach(line => 
            {
                line.CalculateTaxAmount();
                line.CalculateLocalAmountFromForeignAmount();
            });
        }

        /// <summary>
        /// Builds a new list in line order on each call, so lines added later are not reflected in
        /// an earlier result.
        /// </summary>
        IEnumerable<IUITaxInfomationListItem> IUITaxInformationList.GetListItems()
        {
            List<IUITaxInfomationListItem> items = new List<IUITaxInfomationListItem>();
            foreach (UIPurchaseQuoteLineBase line in this)
            {
                if (line is IUITaxInfomationListItem)
                    items.Add((IUITaxInfomationListItem)line);
            }
            
            return items.AsEnumerable();
        }

    }
}
