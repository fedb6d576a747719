/*
 * Holds the criteria and print settings for a batch print of tax invoices, item labels or picking
 * slips: sale kind, document kind, status, date and number ranges, a card, copy counts and one
 * form template for each document kind. SaleType and InvoiceType together map to one
 * SalesTypesDetailed value, and setting SalesTypesDetailed splits it back into the two. Changing
 * the document kind zeroes the copy counts of the other kinds and clears the object's rules, so
 * ExtendUIRules builds them again from the current kind. ExtendUIValidationResults checks ranges,
 * the card and the template, and ConvertToDTO hands the search criteria on as an
 * InvoiceSummaryFilterDTO.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.Presentation.API.Interfaces;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Behavior;
using VALNEVIK.Huxley.UI.Framework.WindowManagement;
using VALNEVIK.Huxley.UI.Messages.ManageCards;
using VALNEVIK.Huxley.UI.Messages.SecuritySpecificMessages;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Services.Interfaces;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Reporting;
using VALNEVIK.Huxley.UI.Model.Facades.Settings;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using SaleType = VALNEVIK.Huxley.Presentation.API.PresentationEntities.SaleType;
using VALNEVIK.Huxley.API.Core.Resource;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.RF.API.FormTemplates;


namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
	public class UIPrintInvoicesFilter : UIObject<IInvoiceSummaryFilter>, IInvoiceSummaryFilter
	{
		#region Private members

		/// <summary>
		/// Sale kind and document kind; the SaleType setter combines them into _saleTypesDetailed,
		/// so InvoiceType must be set before SaleType for the combined value to match both.
		/// </summary>
		private SaleType            _saleType;
		private InvoiceType         _invoiceType;
		private SaleStatus          _saleStatus;
		private bool                _unprintedOrUnsentOnly;
		private string              _invoiceNumbersFrom;
		private string              _invoiceNumbersTo;

		/// <summary>
		/// One copy count per document kind; the setters of InvoiceType and SalesTypesDetailed
		/// force the counts of the kinds not selected to 0.
		/// </summary>
		private short               _printNCopiesOfEach;
		private short               _printNCopiesOfEachLabels;
		private short               _printNCopiesOfEachPackingSlip;

		private DateTime? 			_salesDatedFrom;
		private DateTime? 			_salesDatedTo;

		/// <summary>
		/// Form templates per document kind; validation only requires the one that matches the
		/// current InvoiceType.
		/// </summary>
		private UIFormTemplateDefinition	_selectedTemplateDefinition;
		private UIFormTemplateDefinition	_selectedLabelTemplateDefinition;
		private UIFormTemplateDefinition	_selectedPackingSlipTemplateDefinition;

		/// <summary>
		/// Fixed lists that are only exposed through their properties; this one holds the four
		/// invoice kinds, the next the quote and repeating kinds.
		/// </summary>
		private readonly SalesTypesDetailed[] _baseBasicProductSalesTypeExclusionList = new [] { SalesTypesDetailed.DirectInvoice, SalesTypesDetailed.POSInvoice, SalesTypesDetailed.OnlineInvoice, SalesTypesDetailed.BulkInvoice };
		private readonly SalesTypesDetailed[] _baseAccountProductSalesTypeExclusionList = new [] { SalesTypesDetailed.DirectQuote, SalesTypesDetailed.POSQuote, SalesTypesDetailed.OnlineQuote, SalesTypesDetailed.DirectRepeating, SalesTypesDetailed.POSRepeating, SalesTypesDetailed.OnlineRepeating };
		private readonly SaleStatus[] _baseProductSalesStatusExclusionList = new[] { SaleStatus.Closed };


		/// <summary>
		/// Combined sale kind and document kind, written by the SaleType and SalesTypesDetailed
		/// setters but not by the InvoiceType setter.
		/// </summary>
		private SalesTypesDetailed _saleTypesDetailed;

        private UICard _card;

		#endregion

		#region Public members

		/// <summary>
		/// Tax-invoice copies; like the other plain setters, it raises a change only when the value
		/// differs.
		/// </summary>
		public short PrintNCopiesOfEach
		{
			get { return _printNCopiesOfEach; }
			set 
			{
				if(_printNCopiesOfEach != value)
				{
					_printNCopiesOfEach = value;
					InvokeUIPropertyChanged("PrintNCopiesOfEach");
				}
			}
		}
		public short PrintNCopiesOfEachPackingSlip
		{
			get { return _printNCopiesOfEachPackingSlip; }
			set
			{
				if (_printNCopiesOfEachPackingSlip != value)
				{
					_printNCopiesOfEachPackingSlip = value;
					InvokeUIPropertyChanged("PrintNCopiesOfEachPackingSlip");
				}
			}
		}
		public short PrintNCopiesOfEachLabel
		{
			get { return _printNCopiesOfEachLabels; }
			set 
			{ 
				if(_printNCopiesOfEachLabels != value)
				{
					_printNCopiesOfEachLabels = value;
					InvokeUIPropertyChanged("PrintNCopiesOfEachLabel");
				}
			}
		}
		/// <summary>
		/// Maps the sale kind through the current InvoiceType into _saleTypesDetailed, e.g.
		/// InvoiceType ItemLabel with Online gives OnlineLabels; copy counts and rules are left
		/// alone.
		/// </summary>
		public SaleType SaleType
		{
			get { return _saleType; }
			set 
			{ 
				if (_saleType != value)
				{
					// Checked before the assignment, so a rejected Bulk picking slip leaves the
					// sale kind unchanged.
					if (InvoiceType == InvoiceType.PickingSlip && value == SaleType.Bulk)
					{
						throw new Exception("Invalid state");
					}
					_saleType = value;

					switch (InvoiceType)
					{
						case InvoiceType.TaxInvoice:
							switch (_saleType)
							{
								case SaleType.Basic:
									_saleTypesDetailed = SalesTypesDetailed.DirectInvoice;
									break;
								case SaleType.Online:
									_saleTypesDetailed = SalesTypesDetailed.OnlineInvoice;
									break;
								case SaleType.Pos:
									_saleTypesDetailed = SalesTypesDetailed.POSInvoice;
									break;
								case SaleType.Bulk:
									_saleTypesDetailed = SalesTypesDetailed.BulkInvoice;
									break;
							}
							break;
						case InvoiceType.PickingSlip:
							switch (_saleType)
							{
								case SaleType.Basic:
									_saleTypesDetailed = SalesTypesDetailed.DirectPicking;
									break;
								case SaleType.Online:
									_saleTypesDetailed = SalesTypesDetailed.OnlinePicking;
									break;
								case SaleType.Pos:
									_saleTypesDetailed = SalesTypesDetailed.POSPicking;
									break;
								case SaleType.Bulk:
									throw new Exception("Invalid state");
							}
							break;
						case InvoiceType.ItemLabel:
							switch (_saleType)
							{
								case SaleType.Basic:
									_saleTypesDetailed = SalesTypesDetailed.DirectLabels;
									break;
								case SaleType.Online:
									_saleTypesDetailed = SalesTypesDetailed.OnlineLabels;
									break;
								case SaleType.Pos:
									_saleTypesDetailed = SalesTypesDetailed.POSLabels;
									break;
								case SaleType.Bulk:
									_saleTypesDetailed = SalesTypesDetailed.BulkLabels;
									break;
							}
							break;
					}

					InvokeUIPropertyChanged("SaleType");
				}
			}
		}
		/// <summary>
		/// Zeroes the copy counts that do not belong to the new kind by writing the fields
		/// directly, so no change events are raised for them.
		/// </summary>
		public InvoiceType InvoiceType
		{
			get { return _invoiceType; }
			set 
			{
				if(_invoiceType != value)
				{
					_invoiceType = value;
					// The copy-count rules depend on the document kind, so the kept rules are built again.
					Context?.ClearObjectRules(GetType());

					// Example: switching to ItemLabel sets tax and packing-slip copies to 0 but
					// keeps the label count as it is, even 0; unlike SalesTypesDetailed, this
					// setter does not raise the label or packing-slip count to 1.
					switch (value)
					{
						case InvoiceType.ItemLabel:
							_printNCopiesOfEach = 0;
							_printNCopiesOfEachPackingSlip = 0;
							break;
						case InvoiceType.PickingSlip:
							_printNCopiesOfEach = 0;
							_printNCopiesOfEachLabels = 0;
							break;
					}

					// A tax invoice needs at least one copy to satisfy the minimum of 1 that
					// ExtendUIRules builds for that kind.
					if (_invoiceType == InvoiceType.TaxInvoice && _printNCopiesOfEach == 0)
					{
						_printNCopiesOfEach = 1;
					}


					InvokeUIPropertyChanged("InvoiceType");
				}
			}
		}
		public SaleStatus SaleStatus
		{
			get { return _saleStatus; }
			set 
			{ 
				if(_saleStatus != value)

				{
					_saleStatus = value;
					InvokeUIPropertyChanged("SaleStatus");
				}
			}
		}
		/// <summary>
		/// Splits the combined value back into _saleType and _invoiceType, then resets the copy
		/// counts for that kind; values not in the switch, such as the quote kinds, leave both
		/// fields unchanged.
		/// </summary>
		public SalesTypesDetailed SalesTypesDetailed
		{
			get { return _saleTypesDetailed; }
			set 
			{
				if (_saleTypesDetailed != value)
				{
					_saleTypesDetailed = value;

					// Notifications stay off while the fields are rewritten and the rules cleared;
					// only one change, under SalesTypesDetailed, is raised at the end.
					SuppressUIPropertyChanged = true;
					switch (_saleTypesDetailed)
					{
						case SalesTypesDetailed.OnlineInvoice:
							_saleType = SaleType.Online;
							_invoiceType = InvoiceType.TaxInvoice;
							break;
						case SalesTypesDetailed.BulkInvoice:
							_saleType = SaleType.Bulk;
							_invoiceType = InvoiceType.TaxInvoice;
							break;
						case SalesTypesDetailed.POSInvoice:
							_saleType = SaleType.Pos;
							_invoiceType = InvoiceType.TaxInvoice;
							break;
						case SalesTypesDetailed.DirectInvoice:
							_saleType = SaleType.Basic;
							_invoiceType = InvoiceType.TaxInvoice;
							break;
                        case SalesTypesDetailed.DirectLabels:
							_saleType = SaleType.Basic;
							_invoiceType = InvoiceType.ItemLabel;
							break;
                        case SalesTypesDetailed.OnlineLabels:
							_saleType = SaleType.Online;
							_invoiceType = InvoiceType.ItemLabel;
							break;
                        case SalesTypesDetailed.POSLabels:
							_saleType = SaleType.Pos;
							_invoiceType = InvoiceType.ItemLabel;
							break;
                        case SalesTypesDetailed.BulkLabels:
							_saleType = SaleType.Bulk;
							_invoiceType = InvoiceType.ItemLabel;
							break;
                        case SalesTypesDetailed.DirectPicking:
							_saleType = SaleType.Basic;
							_invoiceType = InvoiceType.PickingSlip;
							break;
                        case SalesTypesDetailed.OnlinePicking:
							_saleType = SaleType.Online;
							_invoiceType = InvoiceType.PickingSlip;
							break;
                        case SalesTypesDetailed.POSPicking:
							_saleType = SaleType.Pos;
							_invoiceType = InvoiceType.PickingSlip;
							break;
					}

					// Example: POSPicking gives Pos and PickingSlip, so tax and label copies
					// become 0 and packing-slip copies become 1 if they were 0; a count the user
					// already set above 0 is kept.
					switch (_invoiceType)
					{
						case InvoiceType.ItemLabel:
							_printNCopiesOfEach = 0;
							_printNCopiesOfEachPackingSlip = 0;
							if (_printNCopiesOfEachLabels == 0)
							{
								_printNCopiesOfEachLabels = 1;
							}
							break;
						case InvoiceType.PickingSlip:
							_printNCopiesOfEach = 0;
							_printNCopiesOfEachLabels = 0;
							if (_printNCopiesOfEachPackingSlip == 0)
							{
								_printNCopiesOfEachPackingSlip = 1;
							}
							break;
						case InvoiceType.TaxInvoice:
							if (_printNCopiesOfEach == 0)
							{
								_printNCopiesOfEach = 1;
							}
							break;
					}
					Context?.ClearObjectRules(GetType());
					
					SuppressUIPropertyChanged = false;

					InvokeUIPropertyChanged("SalesTypesDetailed");
				}
			}
		}
		public bool UnprintedOrUnsentOnly
		{
			get { return _unprintedOrUnsentOnly; }
			set 
			{ 
				if(_unprintedOrUnsentOnly != value)
				{
					_unprintedOrUnsentOnly = value;
					InvokeUIPropertyChanged("UnprintedOrUnsentOnly");
				}
			}
		}
		public DateTime? SalesDatedFrom
		{
			get { return _salesDatedFrom; }
			set 
			{ 
				if(_salesDatedFrom != value)
				{
					_salesDatedFrom = value;
					InvokeUIPropertyChanged("SalesDatedFrom");
				}
			}
		}
		public DateTime? SalesDatedTo
		{
			get { return _salesDatedTo; }
			set 
			{ 
				if(_salesDatedTo != value)
				{
					_salesDatedTo = value;
					InvokeUIPropertyChanged("SalesDatedTo");
				}
			}
		}
		/// <summary>
		/// Held as text; IsValidChequeRange compares the two bounds as numbers when both parse and
		/// as strings otherwise.
		/// </summary>
		public string InvoiceNumbersFrom
		{
			get { return _invoiceNumbersFrom; }
			set 
			{ 
				if(_invoiceNumbersFrom != value)
				{
					_invoiceNumbersFrom = value;
					InvokeUIPropertyChanged("InvoiceNumbersFrom");
				}
			}
		}
		public string InvoiceNumbersTo
		{
			get { return _invoiceNumbersTo; }
			set 
			{ 
				if(_invoiceNumbersTo != value)
				{
					_invoiceNumbersTo = value;
					InvokeUIPropertyChanged("InvoiceNumbersTo");
				}
			}
		}
		public UIFormTemplateDefinition SelectedTemplateDefinition
		{
			get { return _selectedTemplateDefinition; }
			set
			{
				if (_selectedTemplateDefinition != value)
				{
					_selectedTemplateDefinition = value;
					InvokeUIPropertyChanged("SelectedTemplateDefinition");
				}
			}
		}
		public UIFormTemplateDefinition SelectedLabelTemplateDefinition
		{
			get { return _selectedLabelTemplateDefinition; }
			set
			{
				if (_selectedLabelTemplateDefinition != value)
				{
					_selectedLabelTemplateDefinition = value;
					InvokeUIPropertyChanged("SelectedLabelTemplateDefinition");
				}
			}
		}
		public UIFormTemplateDefinition SelectedPackingSlipTemplateDefinition
		{
			get { return _selectedPackingSlipTemplateDefinition; }
			set
			{
				if (_selectedPackingSlipTemplateDefinition != value)
				{
					_selectedPackingSlipTemplateDefinition = value;
					InvokeUIPropertyChanged("SelectedPackingSlipTemplateDefinition");
				}
			}
		}

		/// <summary>
		/// Returns null for null input; otherwise builds a new filter through the setters in the
		/// order written, so their side effects still run.
		/// </summary>
		public static UIPrintInvoicesFilter Clone(UIPrintInvoicesFilter filter)
		{
			if (filter == null)
			{
				return null;
			}
			
			// InvoiceType is set before the copy counts so the zeroing it does cannot wipe the
			// copied counts. Example: a source with ItemLabel and 3 labels gives counts 0, 3, 0;
			// the later DirectLabels keeps 3 because it is not 0. IsSelectedCard, PropertyValue
			// and IsSaleTypeBlank are not copied and keep their defaults.
			var clone = new UIPrintInvoicesFilter
				{
					Card = filter.Card,
					InvoiceNumbersFrom = filter.InvoiceNumbersFrom,
					InvoiceNumbersTo = filter.InvoiceNumbersTo,
					InvoiceType = filter.InvoiceType,
					PrintNCopiesOfEach = filter.PrintNCopiesOfEach,
					PrintNCopiesOfEachLabel = filter.PrintNCopiesOfEachLabel,
					PrintNCopiesOfEachPackingSlip = filter.PrintNCopiesOfEachPackingSlip,
					SalesDatedFrom = filter.SalesDatedFrom,
					SalesDatedTo = filter.SalesDatedTo,
					SaleStatus = filter.SaleStatus,
					SalesTypesDetailed = filter.SalesTypesDetailed,
					SaleType = filter.SaleType,
					SelectedTemplateDefinition = filter.SelectedTemplateDefinition,
					UnprintedOrUnsentOnly = filter.UnprintedOrUnsentOnly,
					SelectedLabelTemplateDefinition = filter.SelectedLabelTemplateDefinition,
					SelectedPackingSlipTemplateDefinition = filter.SelectedPackingSlipTemplateDefinition
				};
			return clone;
		}

		/// <summary>
		/// Copies another filter's values into this one in the same order as Clone, so the same
		/// setter side effects apply; null input changes nothing.
		/// </summary>
		public virtual void UpdateFilter(UIPrintInvoicesFilter filter)
		{
			if(filter == null)
			{
				return;
			}

			// The setters run with notifications suppressed, and afterwards one change is raised
			// under the name SalesDatedTo instead of one per property.
			SuppressUIPropertyChanged = true;

			Card = filter.Card;
			InvoiceNumbersFrom = filter.InvoiceNumbersFrom;
			InvoiceNumbersTo = filter.InvoiceNumbersTo;
			InvoiceType = filter.InvoiceType;
			PrintNCopiesOfEach = filter.PrintNCopiesOfEach;
			PrintNCopiesOfEachLabel = filter.PrintNCopiesOfEachLabel;
			PrintNCopiesOfEachPackingSlip = filter.PrintNCopiesOfEachPackingSlip;
			SalesDatedFrom = filter.SalesDatedFrom;
			SalesDatedTo = filter.SalesDatedTo;
			SaleStatus = filter.SaleStatus;
			SalesTypesDetailed = filter.SalesTypesDetailed;
			SaleType = filter.SaleType;
			SelectedTemplateDefinition = filter.SelectedTemplateDefinition;
			UnprintedOrUnsentOnly = filter.UnprintedOrUnsentOnly;
			SelectedLabelTemplateDefinition = filter.SelectedLabelTemplateDefinition;
			SelectedPackingSlipTemplateDefinition = filter.SelectedPackingSlipTemplateDefinition;
			
			SuppressUIPropertyChanged = false;
			InvokeUIPropertyChanged("SalesDatedTo");
		}

		/// <summary>
		/// The card's id, or null when no card is chosen; this is the only form in which the card
		/// reaches the DTO.
		/// </summary>
		public int? CardId
		{
			get
			{
				if (Card == null)
				{
					return null;
				}
				return Card.Id;
			}
		}

		/// <summary>
		/// Compared by reference, so assigning the same card again raises no change.
		/// </summary>
		public UICard Card
		{
			get
			{
				return _card;
			}
			set
			{
				if (value == _card)
				{
					return;
				}
				_card = value;
				InvokeUIPropertyChanged("Card");				
			}
		}

	    /// <summary>
	    /// Adds copy-count rules to the base rules. Each count gets a maximum of 99, a not-negative
	    /// check and a minimum, and the count for the current kind also gets a not-zero check and a
	    /// minimum of 1, while the others get a minimum of 0. The values are read from _invoiceType
	    /// when the list is built, which is why the setters clear the rules when the kind changes.
	    /// </summary>
	    protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
		{
			uiRules =
				base.ExtendUIRules( uiRules );
			// A null list from the base starts the result empty instead of failing.
			var results = new List<IUIBusinessRuleDescriptor>();

			if (uiRules != null)
			{
				results = new List<IUIBusinessRuleDescriptor>(uiRules);
			}

			IUIBusinessRuleDescriptor descriptor;

			#region PrintNCopiesOfEach Rules
			// Tax-invoice copies must be 1 to 99 when printing tax invoices, and 0 to 99 otherwise.
			if (_invoiceType == InvoiceType.TaxInvoice)
			{
				descriptor = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEach", "CommonRules.ShortNotZero", "CommonBusinessRules.ShortNotZero", new List<RuleParameter>());
				results.Add(descriptor);
			}
			
			descriptor = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEach", "CommonBusinessRules.ShortMaxValue", "CommonBusinessRules.ShortMaxValue", new List<RuleParameter>() { new RuleParameter { Name = "", Value = "99" } });
			results.Add(descriptor);

			descriptor = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEach", "CommonBusinessRules.ShortMinValue", "CommonBusinessRules.ShortMinValue", new List<RuleParameter>() { new RuleParameter { Name = "", Value = (_invoiceType == InvoiceType.TaxInvoice ? "1" : "0") } });
			results.Add(descriptor);

			descriptor = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEach", "CommonBusinessRules.ShortNotNegative", "CommonBusinessRules.ShortNotNegative", new List<RuleParameter>() { new RuleParameter() });
			results.Add(descriptor);
			#endregion

			#region PrintNCopiesOfEachLabel Rules
			// Example: with PickingSlip selected, only the packing-slip count gets the not-zero
			// check and a minimum of 1, and the label and tax counts accept 0 to 99.
			if (_invoiceType == InvoiceType.ItemLabel)
			{
				descriptor = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachLabel", "CommonRules.ShortNotZero", "CommonBusinessRules.ShortNotZero", new List<RuleParameter>());
				results.Add( descriptor );
			}
			
			descriptor = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachLabel", "CommonBusinessRules.ShortMaxValue", "CommonBusinessRules.ShortMaxValue", new List<RuleParameter>() { new RuleParameter { Name = "", Value = "99" } });
			results.Add(descriptor);

			descriptor = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachLabel", "CommonBusinessRules.ShortMinValue", "CommonBusinessRules.ShortMinValue", new List<RuleParameter>() { new RuleParameter { Name = "", Value = (_invoiceType == InvoiceType.ItemLabel ? "1" : "0") } });
			results.Add(descriptor);

			descriptor = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachLabel", "CommonBusinessRules.ShortNotNegative", "CommonBusinessRules.ShortNotNegative", new List<RuleParameter>() { new RuleParameter() });
			results.Add(descriptor);
			#endregion

			#region PrintNCopiesOfEachPackingSlip Rules
			if (_invoiceType == InvoiceType.PickingSlip)
			{
				descriptor = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachPackingSlip", "CommonRules.ShortNotZero", "CommonBusinessRules.ShortNotZero", new List<RuleParameter>());
				results.Add(descriptor);
			}
			descriptor = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachPackingSlip", "CommonBusinessRules.ShortMaxValue", "CommonBusinessRules.ShortMaxValue", new List<RuleParameter>() { new RuleParameter { Name = "", Value = "99" } });
			results.Add(descriptor);

			descriptor = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachPackingSlip", "CommonBusinessRules.ShortMinValue", "CommonBusinessRules.ShortMinValue", new List<RuleParameter>() { new RuleParameter { Name = "", Value = (_invoiceType == InvoiceType.PickingSlip ? "1" : "0") } });
			results.Add(descriptor);

			descriptor = new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEachPackingSlip", "CommonBusinessRules.ShortNotNegative", "CommonBusinessRules.ShortNotNegative", new List<RuleParameter>() { new RuleParameter() });
			results.Add(descriptor);
			#endregion

			return results;
		}

		/// <summary>
		/// Each range and card check adds either an error or a Valid result for the affected
		/// properties; the template checks only add errors.
		/// </summary>
		protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
		{
			List<IUIValidationResult> resultList =
				new List<IUIValidationResult>( base.ExtendUIValidationResults(results, wrappedPropertyName) );

			// A comparison of nullable dates is false when either date is null, so an open-ended
			// range takes the Valid branch. An inverted range is reported on SalesDatedTo only.
			if (SalesDatedFrom > SalesDatedTo)
			{
				resultList.Add(new UIValidationResult(this, "SalesDatedTo", Severity.Error, UIValidationCode.UIFilterInvoiceSummaryDateFromDateToRangeInvalidFrom, null));    
			}
			else
			{
				resultList.Add(new UIValidationResult(this, "SalesDatedFrom", Severity.Error, UIValidationCode.Valid, null));
				resultList.Add(new UIValidationResult(this, "SalesDatedTo", Severity.Error, UIValidationCode.Valid, null));
			}

			if (!IsValidChequeRange())
			{
				resultList.Add(new UIValidationResult(this, "InvoiceNumbersTo", Severity.Error, UIValidationCode.UIFilterInventorySummaryInvalidInviceNumberRange, null));
			}
			else
			{
				resultList.Add(new UIValidationResult(this, "InvoiceNumbersFrom", Severity.Error, UIValidationCode.Valid, null));
				resultList.Add(new UIValidationResult(this, "InvoiceNumbersTo", Severity.Error, UIValidationCode.Valid, null));
			}

			// A card is required only when IsSelectedCard is set.
			if (Card == null && this.IsSelectedCard)
			{
				resultList.Add(new UIValidationResult(this, "Card", Severity.Error, UIValidationCode.UICardNoCardSelected, null));
			}
			else
			{
				resultList.Add(new UIValidationResult(this, "Card", Severity.Error, UIValidationCode.Valid, null));
			}

            // Only the template for the current document kind is required; empty templates for the
            // other kinds are not reported.
            if (SelectedTemplateDefinition == null && InvoiceType == InvoiceType.TaxInvoice)
                resultList.Add(new UIValidationResult(this, "SelectedTemplateDefinition", Severity.Error, UIValidationCode.ErrorFieldIsEmpty, null));

            if (SelectedLabelTemplateDefinition == null && InvoiceType == InvoiceType.ItemLabel)
                resultList.Add(new UIValidationResult(this, "SelectedLabelTemplateDefinition", Severity.Error, UIValidationCode.ErrorFieldIsEmpty, null));

            if (SelectedPackingSlipTemplateDefinition == null && InvoiceType == InvoiceType.PickingSlip)
                resultList.Add(new UIValidationResult(this, "SelectedPackingSlipTemplateDefinition", Severity.Error, UIValidationCode.ErrorFieldIsEmpty, null));

			return resultList;
		}

		/// <summary>
		/// Returns true when both bounds are empty or only one is given, since there is nothing to
		/// compare. When both parse as decimals, e.g. from 10 and to 9, the range fails because 9
		/// is less than 10.
		/// </summary>
		private bool IsValidChequeRange()
		{
			string from = InvoiceNumbersFrom;
			string to = InvoiceNumbersTo;
			decimal numberFrom = 0;
			decimal numberTo = 0;
			if (string.IsNullOrEmpty(to) && string.IsNullOrEmpty(from))
			{
				return true;
			}
			if ((string.IsNullOrEmpty(to) && !string.IsNullOrEmpty(from)) ||
				(!string.IsNullOrEmpty(to) && string.IsNullOrEmpty(from)))
			{
				return true;
			}
			else if (decimal.TryParse(to, out numberTo) && decimal.TryParse(from, out numberFrom))
			{
				if (numberTo < numberFrom)
				{
					return false;
				}
			}
			else
			{
				// Culture-aware string order, not numeric. Example: from "A10" and to "A9"
				// compares '1' with '9', so "A10" sorts first and the range passes.
				if (string.Compare(from, to) > 0)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Read only by ExtendUIValidationResults, to decide whether a missing card is an error.
		/// </summary>
		public bool IsSelectedCard { get; set; }

		/// <summary>
		/// Each of these three properties returns the readonly array built with the instance.
		/// </summary>
		public SalesTypesDetailed[] BaseBasicProductSalesTypeExclusionList
		{
			get { return _baseBasicProductSalesTypeExclusionList; }
		}

		public SalesTypesDetailed[] BaseAccountProductSalesTypeExclusionList
		{
			get { return _baseAccountProductSalesTypeExclusionList; }
		}

		public SaleStatus[] BaseProductSalesStatusExclusionList
		{
			get { return _baseProductSalesStatusExclusionList; }
		}

		/// <summary>
		/// Passes on the search criteria only, with the card reduced to CardId. Copy counts,
		/// templates and SalesTypesDetailed are not part of the DTO.
		/// </summary>
		public IInvoiceSummaryFilter ConvertToDTO()
		{
			return new InvoiceSummaryFilterDTO
				   {
					   CardId = this.CardId,
					   InvoiceNumbersFrom = this.InvoiceNumbersFrom,
					   InvoiceNumbersTo = this.InvoiceNumbersTo,
					   InvoiceType = this.InvoiceType,
					   SalesDatedFrom = this.SalesDatedFrom,
					   SalesDatedTo = this.SalesDatedTo,
					   SaleStatus = this.SaleStatus,
					   SaleType = this.SaleType,
					   UnprintedOrUnsentOnly = this.UnprintedOrUnsentOnly,
					   PropertyValue = this.PropertyValue,
					   IsSaleTypeBlank = this.IsSaleTypeBlank
				   };
		}

		/// <summary>
		/// Plain values that this class only passes on to the DTO in ConvertToDTO.
		/// </summary>
		public int? PropertyValue { get; set; }

		public bool IsSaleTypeBlank { get; set; }

		#endregion
	}
}
