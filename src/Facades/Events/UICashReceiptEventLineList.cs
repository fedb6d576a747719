/*
 * A list of cash receipt line facades that passes the parent event to each line, both when a line
 * is inserted and to every existing line when the parent is injected. The lines need that parent
 * for tax calculation and currency handling. The internal methods pass a parent-level change to
 * every line: dates, the tax-exclusive flag, currency or tax recalculation.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UICashReceiptEventLineList : UIEntityList<UICashReceiptEventLine, ICashReceiptEventLineBase>, IUITaxInformationList
    {
        /// <summary>
        /// Null until InjectParentUIEvent runs, so lines inserted earlier receive null.
        /// </summary>
        private UICashReceiptEvent _parent;

        public UICashReceiptEventLineList()
        {
        }

        public UICashReceiptEventLineList(IList<ICashReceiptEventLineBase> list) 
            : base(list)
        {
        }

        protected override void InsertItem(int index, UICashReceiptEventLine item)
        {
            base.InsertItem(index, item);
            // The parent is set after the base insert, so the line is already in the list when it
            // gets it.
            item.InjectParentUIEvent(_parent);
        }

        protected override ICashReceiptEventLineBase GetNewBusinessObject()
        {
            return Context.CreateService<ICashReceiptService>().GetNewLine();
        }

        internal void InjectParentUIEvent(UICashReceiptEvent parent)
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
			// A Reset notification is raised because the switch can change the amounts of every
			// line.
			InvokeListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, 0));
		}

        internal void OnCurrencyChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            this.ForEach(x => x.OnCurrencyChanged(wasLocalCurrency, isLocalCurrency));
        }
        internal void CalculateLocalAmountFromForeignAmount()
        {
            this.ForEach(x => x.CalculateLocalAmountFromForeignAmount());
        }

        /// <summary>
        /// Returns a snapshot copy, so later changes to this list do not alter the returned
        /// sequence.
        /// </summary>
        IEnumerable<IUITaxInfomationListItem> IUITaxInformationList.GetListItems()
        {
            var items = new List<IUITaxInfomationListItem>();
            foreach (var eventLine in this)
            {
                items.Add(eventLine);
            }
            return items.AsEnumerable();
        }

    }
}
