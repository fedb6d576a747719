namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	using System;

	using VALNEVIK.Huxley.API.Entities.Lines;
	using VALNEVIK.Huxley.API.Services.Accounting;
	using VALNEVIK.Huxley.API.Services.Entities;
	using VALNEVIK.Huxley.API.Services.TimeBilling;
	using VALNEVIK.Huxley.API.Util72;
	using VALNEVIK.Huxley.Presentation.API;
	using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
	using VALNEVIK.Huxley.UI.Model.Facades.TimeBilling;
	using VALNEVIK.Huxley.UI.Model.Interfaces;
	using VALNEVIK.Huxley.UI.Model.Services;
	using VALNEVIK.Huxley.UI.Model.Services.Sale;
	using VALNEVIK.Huxley.UI.Model.Types;
	using VALNEVIK.Huxley.UI.Resources;
	using VALNEVIK.Huxley.Utilities;

	/// <summary>
	/// Class representing a Sale Order Time Billing Entry.
	/// </summary>
	public class UISaleOrderTimeBillingLine
		: UISaleOrderFinancialLine, IUIEntity<ISaleOrderTimeBillingLine>, IUITimeBillingLine
	{
		#region Fields

		private UITaxCode _activityTaxCode;
		private UIActivity _activity;
		private UIItemActivityLookup _itemActivity;

		private ITaxCodeService _taxCodeService;
		private ITaxServiceLocal _taxService;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="UISaleOrderTimeBillingLine"/> class.
		/// </summary>
		public UISaleOrderTimeBillingLine()
		{
		}

		/// <summary>
		/// Initializes a new instance wrapping the given <see cref="ISaleOrderTimeBillingLine"/>.
		/// </summary>
		public UISaleOrderTimeBillingLine(ISaleOrderTimeBillingLine saleOrderLine)
			: base(saleOrderLine)
		{
		}

		#region Property Helpers

		/// <summary>
		/// Returns an instance of <see cref="ISaleOrderService"/>
		/// </summary>
		public ISaleOrderService SaleOrderService
		{
			get
			{
				return Context.CreateService<ISaleOrderService>(false);
			}
		}

		/// <summary>
		/// Returns an instance of <see cref="IItemService"/>
		/// </summary>
		public IItemService ItemService
		{
			get
			{
				return Context.CreateService<IItemService>(false);
			}
		}

		/// <summary>
		/// Returns an instance of <see cref="IActivityService"/>
		/// </summary>
		public IActivityService ActivityService
		{
			get
			{
				return Context.CreateService<IActivityService>(false);
			}
		}

		private IPresentationLookupService ItemActivityLookupService
		{
			get
			{
				return Context.CreateService<IPresentationLookupService>(false);
			}
		}

		#endregion

		protected override void PreIsTaxExclusiveSet(bool changeIsExlusiveTo)
		{
			if (changeIsExlusiveTo == false)
			{
				// Switching to tax inclusive keeps an existing inclusive unit amount and derives
				// one only when none is stored.
				if (BusinessObject.UnitAmountInclusive == null)
				{
					if (BusinessObject.UnitCount != 0)
					{
						// Derives the unit amount from the total plus its tax. For example, an
						// amount of 100 with tax of 10 over 4 units gives 27.5, rounded to 6
						// places.
						BusinessObject.UnitAmountInclusive =
							decimal.Round((BusinessObject.Amount.Value + this.TaxAmount)
								/ BusinessObject.UnitCount, 6, MidpointRounding.AwayFromZero);
					}
					else
					{
						BusinessObject.UnitAmountInclusive =
							decimal.Round((BusinessObject.UnitAmount.Value + SaleTimeBillingLineUitlities.GetTaxAmount(Context, TaxCode, BusinessObject.UnitAmount.Value, IsTaxExclusive)),
								6, MidpointRounding.AwayFromZero);
					}
				}
			}
			else
			{
				// Switching to tax exclusive keeps the amount and recomputes the unit figure from
				// it; with zero units, tax is taken off the inclusive unit amount instead.
				if (BusinessObject.UnitCount != 0)
				{
					//set it to the amount without the tax since we are changing it to ex - do not change the amount
					BusinessObject.UnitAmount.Value =
						decimal.Round(BusinessObject.Amount.Value
							/ BusinessObject.UnitCount, 6, MidpointRounding.AwayFromZero);
				}
				else
				{
					BusinessObject.UnitAmount.Value = decimal.Round((BusinessObject.UnitAmountInclusive.GetValueOrDefault(0) - SaleTimeBillingLineUitlities.GetTaxAmount(Context, TaxCode, BusinessObject.UnitAmountInclusive.GetValueOrDefault(0), IsTaxExclusive)), 6, MidpointRounding.AwayFromZero);
				}
			}
			// The base class runs last, so the unit figures are computed while IsTaxExclusive
			// still has its old value.
			base.PreIsTaxExclusiveSet(changeIsExlusiveTo);
		}

		#region IUIEntity implementation
		/// <summary>
		/// Returns the business object contained within this business object.
		/// </summary>
		public new ISaleOrderTimeBillingLine BusinessObject
		{
			get
			{
				return base.BusinessObject as ISaleOrderTimeBillingLine;
			}
		}

		/// <summary>
		/// Injects the business object to be contained by this business object.
		/// </summary>
		/// <param name="businessObject">The business object to be contained.</param>
		public void InjectBusinessObject(ISaleOrderTimeBillingLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}
		#endregion

		#region Injection methods
		/// <summary>
		/// Injects <see cref="UIItemActivityLookup"/> instance
		/// </summary>
		public void InjectUIItemActivityLookup(UIItemActivityLookup itemActivity)
		{
			this._itemActivity = itemActivity;
		}

		public void InjectActivity(UIActivity activity)
		{
			this._activity = activity;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets and sets the Activity to be associated with this Sale Order Time Billing Entry.
		/// </summary>
		[BusinessEntityPropertyMapping("ActivityId")]
		public UIActivity Activity
		{
			get
			{
				if (_activity == null)
				{
					_activity = BuildUIObject<IIntActivityService, VALNEVIK.Huxley.API.Entities.TimeBilling.IActivity, UIActivity>(BusinessObject.ActivityId);
				}
				return _activity;
			}
			set
			{
				_activity = value;
				// Setting ActivityId first drops cached activity or lookup objects whose id no
				// longer matches.
				if (value != null)
				{
					ActivityId = value.Id;
				}
				else
				{
					ActivityId = null;
				}

				if (value != null)
				{
					this._activity = value;

					BusinessObject.ActivityId = value.Id;
					((IVoucherFinancialLine)BusinessObject).AccountId = value.IncomeAccount != null ? value.IncomeAccount.Id : value.BusinessObject.IncomeAccountId;
					decimal rate;

					// A customer billing rate is looked up for this customer's card; otherwise the
					// activity's own rate is used, with 0 when it has none.
					if (_activity != null && _activity.IsCustomerBillingRate)
					{
						rate = ActivityService.GetDefaultRate(_activity.Id, null, ParentSale.Card.Id);
					}
					else
					{
						rate = value.Rate == null ? 0 : value.Rate.Value;
					}

					//get tax code
					int taxCodeId = value.SoldTaxCode == null ? value.BusinessObject.SoldTaxCodeId.Value : value.SoldTaxCode.Id;

					var taxCodeEntity = TaxCodeService.GetItemById(taxCodeId);
					// The customer's tax code takes priority over the activity's sold tax code.
					_activityTaxCode = this.ParentSale.CustomerTaxCode ?? new UITaxCode(taxCodeEntity);
					this.TaxCode = _activityTaxCode;

					//create tax transaction to get tax amounts
					var taxTransaction = TaxService.CreateTaxTransaction(_activityTaxCode.BusinessObject, DateUtility.TodayForClient(), rate, true, true, null);

					// Tax is worked out on the exclusive rate, so in inclusive mode it is added on
					// top. For example, a rate of 100 with 10 tax gives a unit amount of 110.
					if (IsTaxExclusive)
					{
						UnitAmount = rate;
					}
					else
					{
						UnitAmount = rate + taxTransaction.EffectiveTaxAmount.Value;
					}

					DefaultDescription = value.UseDescription ? value.Description : value.ActivityName;
				}
				else
				{
					// Clearing the activity also zeroes the unit amount, and through it the
					// amount.
					this.BusinessObject.ActivityId = null;
					UnitAmount = decimal.Zero;
				}
			}
		}

		/// <summary>
		/// Gets and sets the Activity Id to be associated with this Sale Order Time Billing Entry.
		/// </summary>		
		public int? ActivityId
		{
			get
			{
				return BusinessObject.ActivityId;
			}

			set
			{
				if (_activity != null)
				{
					if (this._activity.Id != value)
					{
						this._activity = null;
					}
				}

				if (_itemActivity != null)
				{
					if (this._itemActivity.Id != value)
					{
						this._itemActivity = null;
					}
				}

				if (BusinessObject != null)
				{
					if (BusinessObject.ActivityId != value)
					{
						BusinessObject.ActivityId = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets and sets the Item Activity Lookup.
		/// </summary>		
		[BusinessEntityPropertyMapping("ActivityId")]
		public UIItemActivityLookup ItemActivity
		{
			get
			{
				if (_itemActivity == null)
				{
					// A line without an activity id returns null and caches nothing.
					if (ActivityId != null)
					{
						var itemActivity = SaleTimeBillingLineUitlities.GetItemActivityLookup(Context, ActivityId);

						_itemActivity = BuildUIObject<IItemActivityLookup, UIItemActivityLookup>(itemActivity);
					}
				}
				return _itemActivity;
			}

			set
			{
				// Assigning the same lookup again does nothing, so the activity defaults are not
				// reapplied.
				if (this._itemActivity == value)
					return;

				this._itemActivity = value;

				if (_itemActivity != null)
				{
					// A negative id marks a non-activity pick; such a selection turns this time
					// billing line into an item line instead of setting an activity.
					if (_itemActivity.Id >= 0)
					{
						ActivityId = _itemActivity.Id;

						Activity = BuildUIObject<VALNEVIK.Huxley.API.Entities.TimeBilling.IActivity, UIActivity>(ActivityService.GetItemById(value.Id));
					}
					else
					{
						//copy contents to an Item Line
						UISaleOrderItemLine itemLine = BuildUIObject<ISaleOrderItemLine, UISaleOrderItemLine>(SaleOrderService.GetNewItemLine());

						//find index of time billing line
						int index = 0;
						// Finds this line's position by matching business objects; if no line
						// matches, index ends equal to the line count.
						foreach (var line in ParentSale.Lines)
						{
							if (line.BusinessObject.Equals(BusinessObject))
							{
								break;
							}
							index++;
						}

						//remove item
						ParentSale.Lines.InvokeItemRemovedEvent(ParentSale.Lines[index]);

						//replace item
						itemLine.InjectParentUIOrder(ParentSale);
						// The replacement goes into the same slot so line order is kept, and the
						// removed-item event fires before the swap so listeners see the old line
						// leave first.
						ParentSale.Lines[index] = itemLine;
						// Copying runs after the new line has its parent order, so the copy can
						// reach the parent sale.
						itemLine.CopyFromTimeBillingLine(this);
					}
				}
			}
		}

		/// <summary>
		/// Gets and sets the count of entries recorded against an associated Activity.
		/// </summary>				
		public decimal UnitCount
		{
			get
			{
				return decimal.Round(BusinessObject.UnitCount, 2);
			}

			set
			{
				// Setting zero again still recalculates, so the amount is forced back to zero even
				// when the count already reads zero.
				if (BusinessObject.UnitCount != value || value == 0)
				{
					BusinessObject.UnitCount = decimal.Round(value, 2);
					// The amount follows the unit amount shown for the current tax mode, which is
					// inclusive or exclusive. For example, 1.5 units at 80 gives 120.
					Amount = UnitAmount * BusinessObject.UnitCount;
				}
			}
		}

		/// <summary>
		/// Gets and sets the unit amount for this entry.
		/// </summary>				
		public decimal UnitAmount
		{
			get
			{
				if (IsTaxExclusive)
				{
					return decimal.Round(
						BusinessObject.UnitAmount.Value, 6);
				}
				return decimal.Round(
					BusinessObject.UnitAmountInclusive.GetValueOrDefault(0), 6);
			}

			set
			{
				if (UnitAmount != value)
				{
					if (IsTaxExclusive)
					{
						BusinessObject.UnitAmount.Value = value;
					}
					else
					{
						BusinessObject.UnitAmountInclusive = value;
					}
					Amount = UnitCount * value;
				}
			}
		}

		/// <summary>
		/// Gets and sets the unit rate for this entry, set to <see cref="UnitAmount"/>.
		/// </summary>
		public decimal UnitRate
		{
			get
			{
				return UnitAmount;
			}

			set
			{
				if (IsTaxExclusive)
				{
					this.BusinessObject.UnitAmount.Value = value;
				}
				else
				{
					BusinessObject.UnitAmountInclusive = value;
				}
			}
		}

		/// <summary>
		/// Gets and sets the total for this entry.
		/// </summary>		
		public decimal ItemTotal
		{
			get
			{
				return Amount;
			}

			set
			{
				// With zero units no unit amount can be derived, so only the total is stored.
				if (UnitCount != 0)
				{
					if (IsTaxExclusive)
					{
						BusinessObject.UnitAmount.Value = decimal.Round(Math.Abs((value / UnitCount)),
							6, MidpointRounding.AwayFromZero);
					}
					else
					{
						BusinessObject.UnitAmountInclusive = 
							decimal.Round(Math.Abs(value / UnitCount), 6, MidpointRounding.AwayFromZero);
					}
					// The unit amount is stored as an absolute value, so the sign of the total is
					// carried by the unit count. For example, a total of -50 over 2 units gives a
					// unit amount of 25 and a unit count of -2.
					if (((UnitCount < 0) && (value > 0)) || ((UnitCount > 0) && (value < 0)))
						UnitCount = -UnitCount;
				}

				Amount = value;
			}
		}

		/// <summary>
		/// Gets and sets the Date of entry recording.
		/// </summary>
		public DateTime? Date
		{
			get
			{
				return BusinessObject.Date;
			}

			set
			{
				this.BusinessObject.Date = DateUtility.ToKind(value, DateTimeKind.Unspecified);
			}
		}

		public decimal CostOfSales
		{
			get
			{
				return BusinessObject.CostOfSales;
			}

			set
			{
				BusinessObject.CostOfSales = value;
			}
		}

		#endregion

		public override void CalculateTaxableAmount()
		{
			base.CalculateTaxableAmount();
			TaxAmountChanged();
		}

		protected override void CalculateTaxAmount(UITaxCode taxCode)
		{
			base.CalculateTaxAmount(taxCode);
			TaxAmountChanged();
		}

		 /// <summary>
		 /// Keeps both unit fields in step after a tax recalculation. In inclusive mode the
		 /// exclusive unit amount is refreshed; in exclusive mode the inclusive figure is cleared,
		 /// so it is derived again on the next switch to inclusive.
		 /// </summary>
		 private void TaxAmountChanged()
		{
			if (IsTaxExclusive == false)
			{
				if (BusinessObject.UnitCount != decimal.Zero)
				{
					BusinessObject.UnitAmount.Value =
						 decimal.Round(BusinessObject.Amount.Value / BusinessObject.UnitCount,
						 6, MidpointRounding.AwayFromZero);
				}
				else
				{
					BusinessObject.UnitAmount.Value = decimal.Round((BusinessObject.UnitAmountInclusive.GetValueOrDefault(0)
						- SaleTimeBillingLineUitlities.GetTaxAmount(Context, TaxCode, BusinessObject.UnitAmountInclusive.GetValueOrDefault(0), IsTaxExclusive))
						, 6, MidpointRounding.AwayFromZero);
				}
			}
			else
			{
				BusinessObject.UnitAmountInclusive = null;
			}
		}

		#region Misc methods

		public void SetupTimeBillingLine()
		{
		}

		private ITaxCodeService TaxCodeService
		{
			get
			{
				if (_taxCodeService == null)
				{
					// Cached per instance, created from this line's own context.
					_taxCodeService = Context.CreateService<ITaxCodeService>(false);
				}

				return _taxCodeService;
			}
		}

		#endregion

		#region Private methods and properties

		private ITaxServiceLocal TaxService
		{
			get
			{
				if (_taxService == null)
				{
					// Also cached per instance, in the same way as the tax code service.
					_taxService = Context.CreateService<ITaxServiceLocal>(false);
				}
				return _taxService;
			}
		}
		#endregion

		/// <summary>
		/// Copies entries from <see cref="UISaleOrderItemLine"/>
		/// </summary>
		public void CopyFromItemLine(UISaleOrderItemLine line)
		{
			if (line == null)
			{
				return;
			}

			if (line.ItemActivity == null)
			{
				return;
			}

			// Only lines whose lookup points to a real activity id, above zero, are converted.
			if (line.ItemActivity.Id <= 0)
			{
				return;
			}

			// The activity is set first because it fills in the rate and tax code; the unit count
			// then sets the amount from that rate.
			ItemActivity = line.ItemActivity;

			if (line.Date != null)
			{
				Date = line.Date;
			}

			Job = line.Job;
			UnitCount = line.UnitCount;
		}
	}
}
