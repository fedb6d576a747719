/*
 * Groups the tax components of a source list's items into one summary per linked tax code id. The
 * constructor walks the source items once and skips nulls. Each component either opens a new
 * summary or adds its amounts to the summary already held for that code. Enumerating yields these
 * summaries, which format the rate and track edits to the tax amount.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.Activities;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UITaxInfomationList : Dictionary <int, UITaxInfomation>, IEnumerable<UITaxInfomation>
	{
		private List<UITaxTransactionComponent>	taxComponents = new List<UITaxTransactionComponent>();
		private IUITaxInformationList			source;
		
		public UITaxInfomationList (IUITaxInformationList sourceList)
		{
			this.source = sourceList;
			foreach (var sourceItem in sourceList.GetListItems ()) {
				if (sourceItem != null) {
					this.AppendListItem (sourceItem);	
				}
			}			
		}
		
		private void AppendListItem(IUITaxInfomationListItem item)
		{
			// Sign for basis and tax amounts: a credit line that is not collected is negated, as
			// is a debit line that is collected, while a collected credit line keeps +1.
			decimal factor = 1m;
			
			// UIGeneralAccountingEventLine collect amounts require special handling
			if (item is UIGeneralAccountingEventLine) {
				if (((UIGeneralAccountingEventLine) item).IsCredit) {
					if (!((UIGeneralAccountingEventLine) item).IsCollected) {
						factor = -1;
					}
				} else if (((UIGeneralAccountingEventLine) item).IsCollected) {
					factor = -1;
				}
			}
			
			if (item.TaxComponents != null) {
				foreach (var itemComponent in item.TaxComponents) {
					taxComponents.Add (itemComponent);
					
					if (ContainsKey (itemComponent.LinkedTaxCode.Id)) {
						// The item's taxable amount is never multiplied by the factor, only the
						// basis and tax amounts are.
						this[itemComponent.LinkedTaxCode.Id].AppendAmounts (itemComponent.TaxBasisAmount * factor, item.TaxableAmount, itemComponent.Amount * factor);
					} else {
						// The first component seen for a code sets the summary's rate; later
						// components only add amounts.
						Add (itemComponent.LinkedTaxCode.Id, new UITaxInfomation(itemComponent.LinkedTaxCode, itemComponent.TaxBasisAmount * factor, item.TaxableAmount, itemComponent.Amount * factor, itemComponent.Rate));
					}					
				}
			}						
		}

		/// <summary>
		/// Hides the dictionary enumerator so that foreach over this type yields the summaries
		/// instead of key/value pairs.
		/// </summary>
		public new IEnumerator<UITaxInfomation> GetEnumerator ()
		{
			return Values.GetEnumerator ();
		}
	}
	
	public class UITaxInfomation
	{
		private decimal _basisAmount;
		private decimal _taxableAmount;
		private UITaxCode _taxCode;
		private decimal _taxAmount;
		private double _rate;
		
		public UITaxInfomation(UITaxCode taxCode, decimal basisAmount, decimal taxExclusiveAmount, decimal taxAmount, double rate)
		{
			this._basisAmount = basisAmount;
			this._taxableAmount = taxExclusiveAmount;
			this._taxAmount = taxAmount;
			this._taxCode = taxCode;
			this._rate = rate;
		}

		public string TaxCodeText
		{
			get
			{
				return this._taxCode.Code;
			}
		}
		
		public string TaxCodeRate {
			get { 
				// Positive rates on GST collected and paid codes are shown negated, so 10 formats
				// as -10%; the escaped % is a literal, so the rate is not scaled by 100.
				if (this._taxCode.CodeType == Huxley.API.Entities.TaxCodeType.GstCollectedTaxCode
				    || this._taxCode.CodeType == Huxley.API.Entities.TaxCodeType.GstPaidTaxCode) {
					if (this._rate > 0)
						return string.Format ("{0:0.######\\%}", 0 - this._rate);	
				}
				return string.Format ("{0:0.######\\%}", this._rate);
			} 
		}
		
		public decimal BasisAmount
		{
			get
			{
				return this._basisAmount;
			}
		}

		public decimal TaxableAmount
		{
			get
			{
				return this._taxableAmount;
			}
			set
			{
				this._taxableAmount = value;
			}
		}

		public decimal TaxAmount
		{
			get
			{
				return this._taxAmount;
			}
			set
			{
				// Only a changed value marks the summary dirty, so setting the same amount leaves
				// IsDirty as it was.
				if (this._taxAmount != value)
					this.IsDirty = true;
				
				this._taxAmount = value;
			}
		}
		
		/// <summary>
		/// Accumulates all three totals without setting IsDirty, unlike the TaxAmount setter.
		/// </summary>
		public void AppendAmounts(decimal basisAmount, decimal taxableAmount, decimal taxAmount)
		{
			this._basisAmount += basisAmount;
			this._taxableAmount += taxableAmount;
			this._taxAmount += taxAmount;
		}
		
		public void ZeroOutTaxAmount()
		{
			this._taxAmount = 0;
		}
		
		public bool IsDirty { get; set; } 
	}
}
