/*
 * Holds the lines of a purchase event as UI wrappers around IPurchaseEventLineBase business
 * objects, picks a wrapper type for each business line and builds new lines according to the
 * current LayoutType. Once a parent event has been injected, every line inserted afterwards
 * receives it too, so lines added later stay linked to the same event. Event-wide changes to
 * currency, occurred date and tax-exclusive mode are pushed down to the financial lines here.
 * Item-changed notifications are swallowed, so the tax-related bulk updates raise one Reset for
 * bound views instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VALNEVIK.Huxley.API.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// Also implements IUITaxInformationList, handing out only the lines that implement
    /// IUITaxInfomationListItem.
    /// </summary>
    public class UIPurchaseEventLineList : UIEntityList<UIPurchaseEventLineBase, IPurchaseEventLineBase>, IUITaxInformationList
    {
        /// <summary>
        /// Decides which kind of line GetNewBusinessObject creates; until set it holds the enum's
        /// zero value.
        /// </summary>
        private LayoutType _layoutType;
        /// <summary>
        /// Stays null until InjectParentUIEvent is called, so lines inserted before then are not
        /// linked to an event by InsertItem.
        /// </summary>
        private UIPurchaseEvent _parent;
        public UIPurchaseEventLineList() : base() { }
        public UIPurchaseEventLineList(IList<IPurchaseEventLineBase> list) : base(list) { }

        /// <summary>
        /// The as-cast yields null for any context that does not implement IEnterPurchaseContext,
        /// and the Items branch of GetNewBusinessObject relies on it being non-null.
        /// </summary>
        protected IEnterPurchaseContext ParentContext
        {
            get { return this.Context as IEnterPurchaseContext; }
        }

        /// <summary>
        /// Null items are skipped without error. The parent is injected after the base insert, so
        /// the item is already in the list when it is linked to its event.
        /// </summary>
        protected override void InsertItem(int index, UIPurchaseEventLineBase item)
        {
            if (item != null)
            {
                base.InsertItem(index, item);
                if (_parent != null) item.InjectParentUIEvent(_parent);
            }
        }

        /// <summary>
        /// Lets outside callers insert through the same null check and parent injection as normal
        /// inserts.
        /// </summary>
        public void PerformInsertItem(int index, UIPurchaseEventLineBase item)
        {
             this.InsertItem(index, item);
        }

        /// <summary>
        /// Only per-item change notifications are dropped; adds, removes, moves and resets still
        /// reach listeners.
        /// </summary>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged)
            {
                base.OnListChanged(e);
            }
        }


        protected override void RemoveItem(int index)
        {
            var businessObject = this[index].BusinessObject;
            base.RemoveItem(index);
        }

        /// <summary>
        /// Asks the purchase event service for a blank line of the kind LayoutType names; any
        /// layout other than Items, Miscellaneous or Professional falls back to a plain line.
        /// </summary>
        protected override IPurchaseEventLineBase GetNewBusinessObject()
        {
            IPurchaseEventService service = this.Context.CreateService<IPurchaseEventService>();

            switch (LayoutType)
            {
                case LayoutType.Items:
                    {
                        // Default quantity is 0, not 1.
                        var result = service.GetNewItemLine();
                        // Item lines start at the context's default location with count, unit
                        // amount, total and discount all cleared to 0.
                        result.LocationId = this.ParentContext.GetDefaultLocationId();
                        result.UnitCount = 0;
                        result.UnitAmount.Value = 0;
                        result.TotalAmount.Value = 0;
                        result.PercentDiscount = 0;

                        return result;
                    }
                case LayoutType.Miscellaneous:
                    return service.GetNewMiscellaneousLine();
                case LayoutType.Professional:
                    return service.GetNewProfessionalLine();
                default:
                    return service.GetNewLine();
            }
        }

        /// <summary>
        /// Maps a business line to its UI wrapper type. The checks run in order, so a business line
        /// matching several interfaces takes the first match. Professional, miscellaneous and plain
        /// lines all share UIPurchaseEventLine.
        /// </summary>
        protected override Type GetNewUIObjectType(IPurchaseEventLineBase businessObject)
        {
            if (businessObject is IPurchaseEventHeaderLine) { return typeof(UIPurchaseEventHeaderLine); }
            if (businessObject is IPurchaseEventSubTotalLine) { return typeof(UIPurchaseEventSubTotalLine); }
            if (businessObject is IPurchaseEventFreightLine) { return typeof(UIPurchaseEventFreightLine); }
            if (businessObject is IPurchaseEventItemLine) { return typeof(UIPurchaseEventItemLine); }
            if (businessObject is IPurchaseEventProfessionalLine) { return typeof(UIPurchaseEventLine); }
            if (businessObject is IPurchaseEventMiscellaneousLine) { return typeof(UIPurchaseEventLine); }
            if (businessObject is IPurchaseEventLine) { return typeof(UIPurchaseEventLine); }
            if (businessObject is IPurchaseEventFinancialLine) { return typeof(UIPurchaseEventFinancialLine); }

            return base.GetNewUIObjectType(businessObject);
        }

        /// <summary>
        /// Freight lines get a wrapper type above but are kept out of this list; every other line
        /// follows the base rule.
        /// </summary>
        protected override bool AllowedToIncludeInList(UIPurchaseEventLineBase uiObject)
        {
            if (uiObject is UIPurchaseEventFreightLine) return false;
            return base.AllowedToIncludeInList(uiObject);
        }

        public LayoutType LayoutType
        {
            get { return _layoutType; }
            set { _layoutType = value; }
        }

        /// <summary>
        /// Stores the parent for later inserts and passes it to every line already in the list.
        /// </summary>
        internal void InjectParentUIEvent(UIPurchaseEvent parent)
        {
            this._parent = parent;
            this.ForEach(x => x.InjectParentUIEvent(parent));
        }

        /// <summary>
        /// Adjusts each financial line after the event's currency switches. Local to foreign copies
        /// local amounts into the foreign fields; foreign to local moves foreign amounts into the
        /// local fields and clears the foreign ones; foreign to foreign recomputes local amounts
        /// and tax from the foreign values; local to local changes nothing. For example, foreign to
        /// local with AmountForeign 80 ends with Amount 80 and AmountForeign 0.
        /// </summary>
        internal void HandleCurrencyChange(bool wasLocalCurrency, bool isLocalCurrency)
        {
            this.OfType<UIPurchaseEventFinancialLine>().ForEach(line =>
            {
                if (wasLocalCurrency && !isLocalCurrency)
                {
                    //copy forex amounts
                    var item = line as UIPurchaseEventItemLine;
                    if (item != null) { item.UnitAmountForeign = item.UnitAmount; }
                    line.AmountForeign = line.Amount;
                }
                if (!wasLocalCurrency && isLocalCurrency)
                {
                    //copy forex amounts
                    var amount = line.AmountForeign;
                    var item = line as UIPurchaseEventItemLine;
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
                    var item = line as UIPurchaseEventItemLine;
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
        /// Same recalculation as the foreign-to-foreign case of HandleCurrencyChange: unit amounts
        /// on item lines first, then tax and local amount on each financial line. No list
        /// notification is raised.
        /// </summary>
        internal void CalculateLocalAmountsFromForeignAmounts()
        {
            this.OfType<UIPurchaseEventItemLine>().ForEach(line => line.CalculateUnitAmountFromUnitAmountForeign());
            this.OfType<UIPurchaseEventFinancialLine>().ForEach(line =>
            {
                line.CalculateTaxAmount();
                line.CalculateLocalAmountFromForeignAmount();
            });
        }

        /// <summary>
        /// Recalculates the tax amounts of all financial lines.
        /// </summary>
        internal void RecalculateAllTax()
        {
            this.Cast<UIPurchaseEventLineBase>()
                .Where(x => x is UIPurchaseEventFinancialLine)
                .ForEach(x => ((UIPurchaseEventFinancialLine)x).CalculateTaxAmount());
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
            this.Cast<UIPurchaseEventLineBase>()
                .Where(x => x is UIPurchaseEventFinancialLine)
                .ForEach(x => ((UIPurchaseEventFinancialLine)x).DateOccurred = dateOccurred);
        }

        internal void SetIsTaxExclusive(bool isTaxExclusive)
        {
            this.Cast<UIPurchaseEventLineBase>()
                .Where(x => x is UIPurchaseEventFinancialLine)
                .ForEach(x => ((UIPurchaseEventFinancialLine)x).IsTaxExclusive = isTaxExclusive);
            InvokeListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
        }

        /// <summary>
        /// Builds a new list in line order on each call, so lines added later are not reflected in
        /// an earlier result.
        /// </summary>
        IEnumerable<IUITaxInfomationListItem> IUITaxInformationList.GetListItems()
        {
            List<IUITaxInfomationListItem> items = new List<IUITaxInfomationListItem>();
            foreach (UIPurchaseEventLineBase line in this)
            {
                if (line is IUITaxInfomationListItem)
                    items.Add((IUITaxInfomationListItem)line);
            }

            return items.AsEnumerable();
        }

    }
}
