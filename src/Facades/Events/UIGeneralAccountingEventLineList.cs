using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Extensions;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	/// <summary>
	/// A colleciton of UIGeneralAccountingEventLine objects.
	/// </summary>
	public class UIGeneralAccountingEventLineList : UIEntityList<UIGeneralAccountingEventLine, IGeneralAccountingEventLine>, IUITaxInformationList
	{
		#region Private fields
		private UIGeneralAccountingEvent _parent;
		#endregion Private fields

		#region Contruction
		/// <summary>
		/// Creates a new instance of UIGeneralAccountingEventLineList.
		/// </summary>
		[ExcludeFromCodeCoverage]
		public UIGeneralAccountingEventLineList()
		{}

		/// <summary>
		/// Creates a new instance of UIGeneralAccountingEventLineList.
		/// </summary>
		/// <param name="list">List to load from.</param>
		public UIGeneralAccountingEventLineList(IList<IGeneralAccountingEventLine> list) : base(list)
		{}

		/// <summary>
		/// Carry out insertion into the event line UI list.
		/// </summary>
		/// <param name="index">Index to insert at.</param>
		/// <param name="item">Item to insert.</param>
		protected override void InsertItem(int index, UIGeneralAccountingEventLine item)
		{
			base.InsertItem(index, item);
			// Each inserted line gets the parent event, which the line relies on for currency,
			// balance and tax checks.
			item.InjectParentUIEvent(_parent);
		}

		protected override IGeneralAccountingEventLine GetNewBusinessObject()
		{
			var service = Context.CreateService<IGeneralAccountingService>(false);
			return service.GetLine();
		}

		#endregion Contruction

		#region Member Methods

		internal void InjectParentUIEvent(UIGeneralAccountingEvent parent)
		{
			this.ForEach(x => x.InjectParentUIEvent(parent));
			_parent = parent;

			// For an existing event the collected flag is taken from the first line that has a tax
			// transaction; new events keep their own value.
			if (!parent.BusinessObject.IsNew)
			{
				var lineWithTax = parent.Lines.FirstOrDefault(x => x.TaxTransaction != null);
				if (lineWithTax != null && lineWithTax.TaxTransaction != null)
				{
					parent.IsCollected = lineWithTax.TaxTransaction.IsCollected;
				}
			}
		}
		#region RecalculateAllTax

		/// <summary>
		/// Uses the the taxcode set on each <see cref="UIGeneralAccountingEventLine" /> to
		/// calculates the tax for that line.
		/// </summary>
		internal void RecalculateAllTax()
		{
			this.ForEach(x => x.CalculateTaxAmount());
		}
		#endregion RecalculateAllTax

		#region SetDateOccurred

		/// <summary>
		/// Sets the DateOccured value for each line on the Event.
		/// </summary>
		/// <param name="dateOccurred">New value for DateOccurred.</param>
		internal void SetDateOccurred(DateTime dateOccurred)
		{
			this.ForEach(x => x.DateOccurred = dateOccurred);
		}
		#endregion SetDateOccurred

		#region SetIsCollected
		/// <summary>
		/// Sets the IsCollected value for each line on the Event.
		/// </summary>
		/// <param name="isCollected">New value for IsCollected.</param>
		internal void SetIsCollected(bool isCollected)
		{
			this.ForEach(x => x.IsCollected = isCollected);
		}
		#endregion SetIsCollected

		#region SetIsTaxExclusive
		/// <summary>
		/// Sets the IsTaxExclusive value for each line on the Event.
		/// </summary>
		/// <param name="isTaxExclusive">New value for IsTaxExclusive.</param>
		internal void SetIsTaxExclusive(bool isTaxExclusive)
		{
			this.ForEach(x => x.IsTaxExclusive = isTaxExclusive);
			// A Reset notice follows because every line's amounts may have changed.
			InvokeListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
		}
		#endregion SetIsTaxExclusive
		#endregion

		#region IUITaxInformationList Implementation

		IEnumerable<IUITaxInfomationListItem> IUITaxInformationList.GetListItems()
		{
			List<IUITaxInfomationListItem> lineItems = new List<IUITaxInfomationListItem>();
			foreach (UIGeneralAccountingEventLine line in this)
			{
				lineItems.Add(line);
			}

			return lineItems.AsEnumerable<IUITaxInfomationListItem>();
		}

		#endregion IUITaxInformation Implementation

		internal void HandleCurrencyChange(bool wasLocalCurrency, bool isLocalCurrency)
		{
			// Exactly one of the three cases applies unless both are local, which needs no change.
			var isLocalToForeign = wasLocalCurrency && !isLocalCurrency;
			var isForeignToLocal = !wasLocalCurrency && isLocalCurrency;
			var isForeignToForeign = !wasLocalCurrency && !isLocalCurrency;

			this.OfType<UIGeneralAccountingEventLine>()
				.ForEach(line =>
				{
					if (isLocalToForeign)
					{
						line.AmountForeign = line.Amount;
					}

					if (isForeignToLocal)
					{
						// Going back to local, the foreign figure becomes the local amount and the
						// foreign amount is cleared.
						line.Amount = line.AmountForeign;
						line.AmountForeign = 0;
					}

					if (isForeignToForeign)
					{
						// Between two foreign currencies tax is recalculated before local amounts
						// are rebuilt at the new rate.
						line.CalculateTaxAmount();
						line.CalculateLocalAmountFromForeignAmount();
					}
				});
		}

		internal void CalculateLocalAmountsFromForeignAmounts()
		{
			this.OfType<UIGeneralAccountingEventLine>()
				.ForEach(line =>
				{
					// Tax is recalculated before conversion because the local amount is derived
					// from foreign net plus foreign tax.
					line.CalculateTaxAmount();
					line.CalculateLocalAmountFromForeignAmount();
				});
		}
	}
}
