/*
 * Holds the UI facades for a sale order's lines, turning each ISaleOrderLineBase into the matching
 * UI line type and handing the owning UISaleOrder down to every line. InjectParentUIOrder stores
 * the parent, so lines inserted later receive it as well, and a removal raises ItemRemoved after
 * the line has left the list. New blank lines come from the sale order service and depend on
 * LayoutType. The internal bulk methods act only on financial lines: they push order-level
 * settings (date, tax-exclusive flag, currency switches) down to each line and recalculate tax and
 * local amounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;


namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UISaleOrderLineList : UIEntityList<UISaleOrderLineBase, ISaleOrderLineBase>, IUITaxInformationList
    {
        #region - Private Variables -

        /// <summary>
        /// Null until InjectParentUIOrder runs. Lines inserted before then get their parent when
        /// that method walks the whole list.
        /// </summary>
        private UISaleOrder _parent;

        #endregion

        #region - Events -

        /// <summary>
        /// Event raised when an order line has been removed from the order.
        /// </summary>
        public event ItemRemovedDelegate ItemRemoved;

        #endregion

        #region - Constructor -

        public UISaleOrderLineList() : base() { }

        public UISaleOrderLineList(IList<ISaleOrderLineBase> list)
            : base(list)
        {
        }

        #endregion

        #region - Overrides -

        protected override void InsertItem( int index, UISaleOrderLineBase item )
        {
            // Null items are silently ignored rather than added. The parent is injected after the
            // base insert, so the line always receives the currently stored order.
            if ( item == null ) return;
                        
            base.InsertItem( index, item );

            if ( _parent != null )
                item.InjectParentUIOrder( _parent );
        }
               
        protected override void RemoveItem(int index)
        {
            // The line is captured before removal because afterwards this[index] refers to the
            // next line or is out of range. Subscribers are notified only after the base removal
            // has completed.
            var item = this[index];
            base.RemoveItem(index);
            InvokeItemRemovedEvent( item );
        }
        
        public void InvokeItemRemovedEvent( UIObject item )
        {
            if ( ItemRemoved != null ) ItemRemoved( item );
        }
        
        protected override void OnListChanged( System.ComponentModel.ListChangedEventArgs e )
        {
            // ItemChanged notifications are swallowed, so edits to a single line's properties
            // raise no list-level event. Additions, removals, resets and moves are still
            // forwarded.
            if ( e.ListChangedType != System.ComponentModel.ListChangedType.ItemChanged )
            {
                base.OnListChanged( e );
            }
        }
        
        #endregion

        #region - Protected Methods -

        protected override ISaleOrderLineBase GetNewBusinessObject()
        {
            // The line kind follows LayoutType. For example, Item yields GetNewItemLine, and any
            // value without its own case falls back to the generic GetNewLine.
            var saleOrderService = Context.CreateService<ISaleOrderServiceLocalTax>();

            switch ( LayoutType )
            {
                case LayoutType.Item:
                    return saleOrderService.GetNewItemLine();
                case LayoutType.TimeBilling:
                    return saleOrderService.GetNewTimeBillingLine();
                case LayoutType.Professional:
                    return saleOrderService.GetNewProfessionalLine();
                case LayoutType.Miscellaneous:
                    return saleOrderService.GetNewMiscellaneousLine();
                default:
                    return saleOrderService.GetNewLine();
            }
        }

        protected override Type GetNewUIObjectType( ISaleOrderLineBase businessObject )
        {
            // The first matching check wins, so a business object that implements several of these
            // interfaces gets the earliest listed UI type. Miscellaneous and professional lines
            // share UISaleOrderLine, and anything unmatched is left to the base class.
            if ( businessObject is ISaleOrderHeaderLine ) return typeof( UISaleOrderHeaderLine );
            if ( businessObject is ISaleOrderSubTotalLine ) return typeof( UISaleOrderSubTotalLine );
            if ( businessObject is ISaleOrderFreightLine ) return typeof( UISaleOrderFreightLine );
            if ( businessObject is ISaleOrderItemLine ) return typeof( UISaleOrderItemLine );
            if ( businessObject is ISaleOrderTimeBillingLine ) return typeof( UISaleOrderTimeBillingLine );
            if ( businessObject is ISaleOrderLine || businessObject is ISaleOrderMiscellaneousLine || businessObject is ISaleOrderProfessionalLine ) return typeof( UISaleOrderLine );
            if ( businessObject is ISaleOrderFinancialLine ) return typeof( UISaleOrderFinancialLine );

            return base.GetNewUIObjectType( businessObject );
        }

        protected override bool AllowedToIncludeInList(UISaleOrderLineBase uiObject)
        {
            // Freight lines are always rejected; every other line defers to the base rule.
            return !(uiObject is UISaleOrderFreightLine) 
                ? base.AllowedToIncludeInList(uiObject) : false;
        }

        #endregion

        public LayoutType LayoutType { get; set; }

        internal void InjectParentUIOrder(UISaleOrder parent)
        {
            _parent = parent;
            // Existing lines are updated immediately, and _parent covers lines inserted afterwards
            // through InsertItem.
            this.ForEach( x => x.InjectParentUIOrder( parent ) );
        }

        internal void RecalculateAllTax()
        {
            // Only UISaleOrderFinancialLine entries are recalculated. This also applies to the two
            // setters below, which leave other line kinds untouched.
            this.Where( x => x is UISaleOrderFinancialLine ).ForEach( x => ((UISaleOrderFinancialLine)x).CalculateTaxAmount() );
        }

        internal void SetDateOccurred(DateTime dateOccurred)
        {
            this.Where( x => x is UISaleOrderFinancialLine ).ForEach( x => ((UISaleOrderFinancialLine)x).DateOccurred = dateOccurred );
        }

        internal void SetIsTaxExclusive(bool isTaxExclusive)
        {
            this.Where(x => x is UISaleOrderFinancialLine).ForEach(x => ((UISaleOrderFinancialLine)x).IsTaxExclusive = isTaxExclusive);
        }

        #region - Internal Methods -

        internal void HandleCurrencyChange(bool wasLocalCurrency, bool isLocalCurrency)
        {
            // Acts on the old and new currency kinds; local to local matches no branch and changes
            // nothing. Example: going local to foreign with Amount 100 copies 100 into
            // AmountForeign. Going foreign to local with AmountForeign 100 moves 100 into Amount
            // and resets AmountForeign to 0. An item line with UnitAmountForeign null ends with
            // UnitAmount 0.
            this.OfType<UISaleOrderFinancialLine>().ForEach(
                (UISaleOrderFinancialLine line) =>
                    {
                        // local to foreign currency
                        if (wasLocalCurrency && isLocalCurrency == false)
                        {
                            if (line is UISaleOrderItemLine itemLine)
                            {
                                itemLine.UnitAmountForeign = itemLine.UnitAmount;
                            }
                            line.AmountForeign = line.Amount;
                        }

                        // foreign to local currency
                        if (wasLocalCurrency == false && isLocalCurrency)
                        {
                            // Read before AmountForeign is zeroed below, otherwise the foreign
                            // value would be lost.
                            var amount = line.AmountForeign;
                            if (line is UISaleOrderItemLine itemLine)
                            {
                                // Captured before UnitAmountForeign is cleared on the next line.
                                var unitPrice = itemLine.UnitAmountForeign;
                                itemLine.UnitAmountForeign = null;
                                itemLine.UnitAmount = unitPrice ?? 0;
                            }
                            line.AmountForeign = 0;
                            line.Amount = amount;
                        }

                        // foreign to foreign currency
                        if (wasLocalCurrency == false && isLocalCurrency == false)
                        {
                            if (line is UISaleOrderItemLine itemLine)
                            {
                                // Unit amounts are refreshed first, then tax, then the local
                                // amount. This is the same order
                                // CalculateLocalAmountsFromForeignAmounts uses.
                                itemLine.CalculateUnitAmountFromUnitAmountForeign();
                            }
                            line.CalculateTaxAmount();
                            line.CalculateLocalAmountFromForeignAmount();
                        }
                    });
        }

        internal void CalculateLocalAmountsFromForeignAmounts()
        {
            // Two passes: every item line's unit amount is refreshed before any line's tax or
            // local amount is recalculated in the second pass.
            this.OfType<UISaleOrderItemLine>().ForEach(
                (UISaleOrderItemLine line) =>
                        line.CalculateUnitAmountFromUnitAmountForeign());

            this.OfType<UISaleOrderFinancialLine>().ForEach(
                (UISaleOrderFinancialLine line) =>
                    {
                        line.CalculateTaxAmount();
                        line.CalculateLocalAmountFromForeignAmount();
                    });
        }

        #endregion

        #region - IUITaxInformationList -

        IEnumerable<IUITaxInfomationListItem> IUITaxInformationList.GetListItems()
        {
            // ToList takes a snapshot, so later changes to this list do not alter the sequence
            // already returned.
            return this.OfType<IUITaxInfomationListItem>().ToList().AsEnumerable();
        }

        #endregion
    }
}
