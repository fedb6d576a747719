/*
 * Holds a sale event's lines as UI facades over business line objects. New lines are created
 * through the sale event local-tax service according to LayoutType, and each facade type is chosen
 * from the business object's interface. Freight lines are kept out of the list, and per-item
 * change notifications are suppressed, so the tax recalculation and tax-mode setters raise a Reset
 * instead. The injected parent event is pushed into existing lines and into every line inserted
 * later. Currency, date, tax-mode and tax updates are applied across the financial lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.Taxes;
using VALNEVIK.Huxley.UI.API.Tax;
using VALNEVIK.Huxley.Utilities;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Validation;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UISaleEventLineList : UIEntityList<UISaleEventLineBase, ISaleEventLineBase>, IUITaxInformationList
	{
		#region Fields

		/// <summary>
		/// Parent event set by InjectParentUIEvent; lines inserted while this is null get no parent
		/// at insertion time.
		/// </summary>
		private UISaleEvent _parent;

		#endregion

		#region Event Declarations

		/// <summary>
		/// Raised after a line has left the list, carrying the removed facade.
		/// </summary>
		public event ItemRemovedDelegate ItemRemoved;

		#endregion

		#region Constructors

		public UISaleEventLineList() { }

		public UISaleEventLineList(IList<ISaleEventLineBase> list) : base(list) { }

		#endregion

		#region Overrides

		protected override void InsertItem(int index, UISaleEventLineBase item)
		{
			// Null items are dropped silently instead of being inserted.
			if (item != null)
			{
				base.InsertItem(index, item);

				// Lines inserted before a parent is injected receive it later through
				// InjectParentUIEvent.
				if (_parent != null)
				{
					item.InjectParentUIEvent(_parent);
				}
			}
		}

		protected override void OnListChanged(ListChangedEventArgs e)
		{
			// Changes inside a single line are not forwarded to listeners; only adds, removes,
			// moves and resets are. Methods that change many lines raise a Reset themselves.
			if (e.ListChangedType != ListChangedType.ItemChanged)
			{
				base.OnListChanged(e);
			}
		}

		protected override void RemoveItem(int index)
		{
			// The item is read before removal because the index no longer refers to it afterwards.
			var item = this[index];

			base.RemoveItem(index);

			InvokeItemRemovedEvent(item);
		}

		#endregion
		#region Properties

		public LayoutType LayoutType { get; set; }

		#endregion

		#region Methods

		public void InvokeItemRemovedEvent(UIObject item)
		{
			if (ItemRemoved != null)
			{
				ItemRemoved.Invoke(item);
			}
		}

		protected override ISaleEventLineBase GetNewBusinessObject()
		{
			// The false argument is passed through to Context.CreateService. Services and any
			// unlisted layout fall to the default and yield a plain line.
			var service = Context.CreateService<ISaleEventServiceLocalTax>(false);

			switch (LayoutType)
			{
				case LayoutType.Item:
					var itemLine = service.GetNewItemLine();

					// New item lines start with zero count, unit amount, total and discount.
					itemLine.UnitCount = 0;
					itemLine.UnitAmount.Value = 0;
					itemLine.TotalAmount.Value = 0;
					itemLine.PercentDiscount = 0;

					return itemLine;

				case LayoutType.TimeBilling:
					return service.GetNewTimeBillingLine();

				case LayoutType.Miscellaneous:
					return service.GetNewMiscellaneousLine();

				case LayoutType.Professional:
					return service.GetNewProfessionalLine();

				case LayoutType.Services:
				default:
					return service.GetNewLine();
			}
		}

		/// <summary>
		/// Checks run in order and the first match wins, so an object implementing several of these
		/// interfaces gets the earliest type listed. Professional, miscellaneous and plain lines
		/// share UISaleEventLine, and unmatched objects fall back to the base class.
		/// </summary>
		protected override Type GetNewUIObjectType(ISaleEventLineBase businessObject)
		{
			if (businessObject is ISaleEventHeaderLine) return typeof(UISaleEventHeaderLine);
			if (businessObject is ISaleEventSubTotalLine) return typeof(UISaleEventSubTotalLine);
			if (businessObject is ISaleEventFreightLine) return typeof(UISaleEventFreightLine);
			if (businessObject is ISaleEventItemLine) return typeof(UISaleEventItemLine);
			if (businessObject is ISaleEventTimeBillingLine) return typeof(UISaleEventTimeBillingLine);
			if (businessObject is ISaleEventProfessionalLine) return typeof(UISaleEventLine);
			if (businessObject is ISaleEventMiscellaneousLine) return typeof(UISaleEventLine);
			if (businessObject is ISaleEventLine) return typeof(UISaleEventLine);
			if (businessObject is ISaleEventFinancialLine) return typeof(UISaleEventFinancialLine);

			return base.GetNewUIObjectType(businessObject);
		}

		protected override bool AllowedToIncludeInList(UISaleEventLineBase uiObject)
		{
			// Freight lines are never kept in this list.
			if (uiObject is UISaleEventFreightLine) return false;
			return base.AllowedToIncludeInList(uiObject);
		}

		internal void InjectParentUIEvent(UISaleEvent parent)
		{
			_parent = parent;

			// Existing lines receive the parent too, which covers lines added before injection.
			this.ForEach(x => x.InjectParentUIEvent(parent));
		}

		internal void HandleCurrencyChange(Boolean wasLocalCurrency, Boolean isLocalCurrency)
		{
			// Only financial lines are touched, and going from local to local changes nothing.
			// Going from local to foreign copies the local amounts into the foreign fields.
			this.OfType<UISaleEventFinancialLine>().ForEach(line => {
				if (wasLocalCurrency && !isLocalCurrency) {
					var itemLine = line as UISaleEventItemLine;
					if (itemLine != null) {
						itemLine.UnitAmountForeign = itemLine.UnitAmount;
					}

					line.AmountForeign = line.Amount;
				}
				if (!wasLocalCurrency && isLocalCurrency) {
					// The foreign amount is saved before it is zeroed. For example, AmountForeign
					// 150 becomes Amount 150 with AmountForeign 0, and an item line whose
					// UnitAmountForeign is null ends with UnitAmount 0.
					var temp = line.AmountForeign;

					var itemLine = line as UISaleEventItemLine;
					if (itemLine != null) {
						var unitAmountForeign = itemLine.UnitAmountForeign;
						itemLine.UnitAmountForeign = null;
						itemLine.UnitAmount = unitAmountForeign ?? 0m;
					}

					line.AmountForeign = 0m;
					line.Amount = temp;
				}
				// Staying in a foreign currency recomputes the unit amount first, then tax, then
				// the local amount from the foreign figures.
				if (!wasLocalCurrency && !isLocalCurrency) {
					var itemLine = line as UISaleEventItemLine;
					if (itemLine != null) {
						itemLine.CalculateUnitAmountFromUnitAmountForeign();
					}
					line.CalculateTaxAmount();
					line.CalculateLocalAmountFromForeignAmount();
				}
			});
		}

		internal void CalculateLocalAmountsFromForeignAmounts() {

			// Item-line unit amounts are computed in a full pass of their own, before any tax or
			// local amount is calculated.
			this.OfType<UISaleEventItemLine>().ForEach(line => {
				line.CalculateUnitAmountFromUnitAmountForeign();
			});

			this.OfType<UISaleEventFinancialLine>().ForEach(line => {
				line.CalculateTaxAmount();
				line.CalculateLocalAmountFromForeignAmount();
			});
		}

		internal void RecalculateAllTax()
		{
			this.Where(x => x is UISaleEventFinancialLine).ForEach(x =>
			{
				((UISaleEventFinancialLine)x).CalculateTaxAmount();
			});

			// A Reset is raised here because OnListChanged suppresses the per-line ItemChanged
			// notifications.
			InvokeListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
		}

		internal void SetDateOccurred(DateTime dateOccurred)
		{
			// Only the date is set; no tax call or list notification is made here.
			this.Where(x => x is UISaleEventFinancialLine).ForEach(x =>
			{
				((UISaleEventFinancialLine)x).DateOccurred = dateOccurred;
			});
		}

		internal void SetIsTaxExclusive(bool isTaxExclusive)
		{		
			this.Where(x => x is UISaleEventFinancialLine).ForEach(x =>
			{
				((UISaleEventFinancialLine)x).IsTaxExclusive = isTaxExclusive;
			});

			InvokeListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
		}

		IEnumerable<IUITaxInfomationListItem> IUITaxInformationList.GetListItems()
		{
			// ToList takes a snapshot, so later list changes do not affect the returned sequence.
			return this.OfType<IUITaxInfomationListItem>().ToList().AsEnumerable();
		}

		#endregion
	}
}
