/*
 * Holds the editable lines of a cash payment event and keeps each line pointed at the parent
 * event, which the lines need for tax and currency work. The parent is stored once and pushed to
 * the existing lines, and InsertItem hands it to every line added later. Event-wide changes such
 * as date, tax mode, currency and tax recalculation are passed to each line in turn.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UICashPaymentEventLineList : UIEntityList<UICashPaymentEventLine, ICashPaymentEventLineBase>, IUITaxInformationList
    {
        #region Constructor

        public UICashPaymentEventLineList()
        {
        }

        public UICashPaymentEventLineList(IList<ICashPaymentEventLineBase> list)
            : base(list)
        {
        }

        #endregion

        #region Data Management

        private UICashPaymentEvent _parent;

        protected override void InsertItem(int index, UICashPaymentEventLine item)
        {
            base.InsertItem(index, item);
            // A line added before the parent is injected receives null here and gets the parent
            // later from InjectParentUIEvent.
            item.InjectParentUIEvent(_parent);
        }

        protected override ICashPaymentEventLineBase GetNewBusinessObject()
        {
            var line = ((IServiceCreator)Context).CreateService<ICashPaymentService>(false).GetNewLine();
            // New lines on a supplier payment default to the supplier's expense account, but only
            // when the card extras are loaded.
            if (_parent != null && _parent.Card != null && _parent.Card.Type == CardType.Supplier && _parent.CardExtras != null)
            {
                line.AccountId = _parent.CardExtras.ExpenseAccountId;
            }
            return line;
        }

        public void PerformInsertItem(int index, UICashPaymentEventLine item)
        {
            InsertItem(index, item);
        }

        #endregion

        #region UITaxInformationList Implementation

        IEnumerable<IUITaxInfomationListItem> IUITaxInformationList.GetListItems()
        {
            // Returns a copy, so later changes to this list do not alter the result.
            var list = new List<IUITaxInfomationListItem>();
            foreach (var item in this)
            {
                list.Add(item);
            }
            return list.AsEnumerable();
        }

        #endregion

        #region Cross Event Injection and Manipulation

        internal void InjectParentUIEvent(UICashPaymentEvent parent)
        {
            _parent = parent;
            this.ForEach(x => x.InjectParentUIEvent(parent));
        }

        internal void RecalculateAllTax()
        {
            this.ForEach(x => x.CalculateTaxAmount());
        }

        internal void SetDateOccurred(System.DateTime dateOccurred)
        {
            this.ForEach(x => x.DateOccurred = dateOccurred);
        }

        internal void SetIsTaxExclusive(bool isTaxExclusive)
        {
            this.ForEach(x => x.IsTaxExclusive = isTaxExclusive);
            // One reset notification follows after every line has switched, so bound views refresh
            // once.
            InvokeListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
        }

        #endregion

        #region Currency Support

        internal void OnCurrencyChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            this.ForEach(x => x.OnCurrencyChanged(wasLocalCurrency, isLocalCurrency));
        }

        internal void CalculateLocalAmountFromForeignAmount()
        {
            this.ForEach(x => x.CalculateLocalAmountFromForeignAmount());
        }

        #endregion
    }
}
