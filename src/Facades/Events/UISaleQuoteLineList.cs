/*
 * Holds a sale quote's lines as UI facades over business line objects. New lines are created
 * through the sale quote local-tax service according to LayoutType, and each facade type is chosen
 * from the business object's interface. Freight lines are excluded, and per-item change
 * notifications are suppressed. The injected parent quote is pushed into existing lines and into
 * every line inserted later. Currency, date, tax-mode and tax updates are applied across the
 * financial lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.Utilities;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UISaleQuoteLineList : UIEntityList<UISaleQuoteLineBase, ISaleQuoteLineBase>, IUITaxInformationList
	{
		#region Fields

		/// <summary>
		/// Parent quote set by InjectParentUIQuote; lines inserted while this is null get no parent
		/// at insertion time.
		/// </summary>
		private UISaleQuote _parent;

		#endregion

		#region Constructors

		public UISaleQuoteLineList() { }

		public UISaleQuoteLineList(IList<ISaleQuoteLineBase> list) : base(list) { }

		#endregion

		#region Properties

		public LayoutType LayoutType { get; set; }

		#endregion
		#region Event Declarations

		/// <summary>
		/// Raised after a line has left the list, carrying the removed facade.
		/// </summary>
		public event ItemRemovedDelegate ItemRemoved;

		#endregion

		#region Overrides

		protected override void InsertItem(int index, UISaleQuoteLineBase item)
		{
			// Null items are ignored instead of being inserted.
			if (item != null)
			{
				base.InsertItem(index, item);

				if (_parent != null)
				{
					item.InjectParentUIQuote(_parent);
				}
			}
		}

		protected override void RemoveItem(int index)
		{
			// The item is read before removal, since the index no longer refers to it afterwards.
			var item = this[index];

			base.RemoveItem(index);

			InvokeItemRemovedEvent(item);
		}

		#endregion
		#region Methods

		public void InvokeItemRemovedEvent(UIObject item)
		{
			if (ItemRemoved != null)
			{
				ItemRemoved.Invoke(item);
			}
		}

		protected override void OnListChanged(ListChangedEventArgs e)
		{
			// A change inside a single line is not reported to listeners; adds, removes, moves and
			// resets still are.
			if (e.ListChangedType != ListChangedType.ItemChanged)
			{
				base.OnListChanged(e);
			}
		}

		protected override ISaleQuoteLineBase GetNewBusinessObject()
		{
			// Services and any unlisted layout produce a plain line. Item lines are returned as
			// the service builds them, with no fields zeroed here.
			var service = Context.CreateService<ISaleQuoteServiceLocalTax>(false);

			switch (LayoutType)
			{
				case LayoutType.Item:
					return service.GetNewItemLine();

				case LayoutType.Professional:
					return service.GetNewProfessionalLine();

				case LayoutType.TimeBilling:
					return service.GetNewTimeBillingLine();

				case LayoutType.Miscellaneous:
					return service.GetNewMiscellaneousLine();

				case LayoutType.Services:
				default:
					return service.GetNewLine();
			}
		}

		/// <summary>
		/// The first match wins. ISaleQuoteLine is tested before the miscellaneous and professional
		/// interfaces, but all three map to UISaleQuoteLine, and unmatched objects fall back to the
		/// base class.
		/// </summary>
		protected override Type GetNewUIObjectType(ISaleQuoteLineBase businessObject)
		{
			if (businessObject is ISaleQuoteHeaderLine) return typeof(UISaleQuoteHeaderLine);
			if (businessObject is ISaleQuoteSubTotalLine) return typeof(UISaleQuoteSubTotalLine);
			if (businessObject is ISaleQuoteFreightLine) return typeof(UISaleQuoteFreightLine);
			if (businessObject is ISaleQuoteItemLine) return typeof(UISaleQuoteItemLine);
			if (businessObject is ISaleQuoteTimeBillingLine) return typeof(UISaleQuoteTimeBillingLine);
			if (businessObject is ISaleQuoteLine) return typeof(UISaleQuoteLine);
			if (businessObject is ISaleQuoteMiscellaneousLine) return typeof(UISaleQuoteLine);
			if (businessObject is ISaleQuoteProfessionalLine) return typeof(UISaleQuoteLine);
			if (businessObject is ISaleQuoteFinancialLine) return typeof(UISaleQuoteFinancialLine);

			return base.GetNewUIObjectType(businessObject);
		}

		protected override bool AllowedToIncludeInList(UISaleQuoteLineBase uiObject)
		{
			// Freight lines are never kept in this list.
			if (uiObject is UISaleQuoteFreightLine) return false;
			return base.AllowedToIncludeInList(uiObject);
		}

		internal void InjectParentUIQuote(UISaleQuote parent)
		{
			_parent = parent;

			// Existing lines receive the parent too, so lines added before injection are covered.
			this.ForEach(x => x.InjectParentUIQuote(parent));
		}

		internal void HandleCurrencyChange(Boolean wasLocalCurrency, Boolean isLocalCurrency)
		{
			// Going from local to local does nothing; going from local to foreign copies the local
			// amounts into the foreign fields.
			this.OfType<UISaleQuoteFinancialLine>().ForEach(line => {
				if (wasLocalCurrency && !isLocalCurrency) {
					var itemLine = line as UISaleQuoteItemLine;
					if (itemLine != null) {
						itemLine.UnitAmountForeign = itemLine.UnitAmount;
					}
					line.AmountForeign = line.Amount;
				}
				if (!wasLocalCurrency && isLocalCurrency) {
				    // The foreign amount is saved before AmountForeign is zeroed. For example,
				    // AmountForeign 80 becomes Amount 80 with AmountForeign 0, and a null
				    // UnitAmountForeign gives UnitAmount 0.
				    var temp = line.AmountForeign;

					var itemLine = line as UISaleQuoteItemLine;
					if (itemLine != null) {
						var unitAmountForeign = itemLine.UnitAmountForeign;
						itemLine.UnitAmountForeign = null;
						itemLine.UnitAmount = unitAmountForeign ?? 0m;
					}
					line.AmountForeign = 0m;
					line.Amount = temp;
				}
				// Within a foreign currency, the unit amount is recomputed first, then tax, then
				// the local amount.
				if (!wasLocalCurrency && !isLocalCurrency) {
					var itemLine = line as UISaleQuoteItemLine;
					if (itemLine != null) {
						itemLine.CalculateUnitAmountFromUnitAmountForeign();
					}
					line.CalculateTaxAmount();
					line.CalculateLocalAmountFromForeignAmount();
				}
			});
		}

		internal void CalculateLocalAmountsFromForeignAmounts() {

			// Item-line unit amounts are computed in a full pass before tax and local amounts on
			// the financial lines.
			this.OfType<UISaleQuoteItemLine>().ForEach(line => {
				line.CalculateUnitAmountFromUnitAmountForeign();
			});

			this.OfType<UISaleQuoteFinancialLine>().ForEach(line => {
				line.CalculateTaxAmount();
				line.CalculateLocalAmountFromForeignAmount();
			});
		}

		internal void RecalculateAllTax()
		{
			// No Reset notification is raised after recalculating, so listeners hear of these
			// changes only through other notifications.
			this.Where(x => x is UISaleQuoteFinancialLine).ForEach(x =>
			{
				((UISaleQuoteFinancialLine)x).CalculateTaxAmount();
			});
		}

		internal void SetDateOccurred(DateTime dateOccurred)
		{
			// Only the date is set; no tax call or list notification is made here.
			this.Where(x => x is UISaleQuoteFinancialLine).ForEach(x =>
			{
				((UISaleQuoteFinancialLine)x).DateOccurred = dateOccurred;
			});
		}

		internal void SetIsTaxExclusive(bool isTaxExclusive)
		{		
			// Sets the flag on financial lines with no tax call or list notification made here.
			this.Where(x => x is UISaleQuoteFinancialLine).ForEach(x =>
			{
				((UISaleQuoteFinancialLine)x).IsTaxExclusive = isTaxExclusive;
			});
		}

		IEnumerable<IUITaxInfomationListItem> IUITaxInformationList.GetListItems()
		{
			// ToList snapshots the tax items, so the result does not track later list changes.
			return this.OfType<IUITaxInfomationListItem>().ToList().AsEnumerable();
		}

		#endregion
	}
}
