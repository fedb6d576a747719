/*
 * Backs the receive-payment screen by wrapping an IReceivePaymentEvent business object. It builds
 * the grid of sales and orders that a payment can be applied to, and it keeps local and foreign
 * amounts in step through the exchange rate. It also keeps the business object's line collection
 * and payment details in sync with what the screen shows. Lines are built on the first read of
 * Lines, either from the receive-payment container's cached card sale summary or, when there is
 * none, from the presentation sales service. Card changes, the closed-line toggle and storage
 * notifications drop the cached lists so that the next read rebuilds them. Proxy properties return
 * the foreign or the local figure depending on whether ForeignCurrencyId is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Converters;
using VALNEVIK.Huxley.UI.Framework.Messages;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;
using SaleRegisterType = VALNEVIK.Huxley.Presentation.API.PresentationEntities.SaleRegisterType;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	/// <summary>
	/// Every currency-dependent caption, proxy and total here switches on ForeignCurrencyId, which
	/// is inherited from the transfer-event base.
	/// </summary>
	public class UIReceivePaymentEvent :
		UIBaseTransferEvent, 
		IUIEntity<IReceivePaymentEvent>,
		IUIBasePaymentDetail
	{
		#region Private fields

		/// <summary>
		/// Backs IncludeClosedLines, and the lazy build of Lines reads it to decide whether closed
		/// sales are merged into the grid.
		/// </summary>
		private bool _includeClosed;

		/// <summary>
		/// Local finance charge; when FinanceChargeLine is set, this value is also written onto
		/// that line.
		/// </summary>
		private decimal _financeCharge;
		/// <summary>
		/// Foreign finance charge as entered; the local value is derived from it and never the
		/// other way round.
		/// </summary>
		private decimal _financeChargeForeign;
		/// <summary>
		/// Local amount received; for foreign payments it is recalculated from
		/// _amountReceivedForeign.
		/// </summary>
		private decimal _amountReceived;
		private decimal _amountReceivedForeign;
		private decimal _gainOrLossAmount;

		/// <summary>
		/// Cached payment method, which can hold a value even while no payment details exist yet.
		/// </summary>
		private UIPaymentMethod _paymentMethod;
		private UIPaymentDetails _paymentDetails;

		/// <summary>
		/// Lazily created and reused by PresentationSalesService, unlike PresenationService, which
		/// creates a new service on each access.
		/// </summary>
		private IPresentationSalesService _presentationSalesService;

		/// <summary>
		/// Sale summaries as last loaded; null means not loaded or invalidated, and RequireReset
		/// checks these to decide whether a storage change concerns this payment.
		/// </summary>
		private IEnumerable<ISaleDiscountSummary> _openSales;
		private IEnumerable<ISaleDiscountSummary> _closedSales;

		/// <summary>
		/// Null means Lines must be rebuilt on its next read; RefreshLines, OnAfterCardChanged and
		/// RequireReset set it back to null.
		/// </summary>
		private BindingList<IUIReceivePaymentEventLine> _lines;

		/// <summary>
		/// Default account ids, cached after the first lookup in Context.DefaultAccounts.
		/// </summary>
		private int? _tradeDebitorsId;
		private int? _depositsCollectedAccountId;

		/// <summary>
		/// Ignored unless the card is a customer; see UpdateCustomerPaymentDetails.
		/// </summary>
		private bool _updateCustomerPaymentDetails;

		private bool _isEditPaymentMethodAllowed;

		#endregion

		/// <summary>
		/// Raised after a card change or a storage notification has invalidated the lines, so
		/// listeners can read Lines again and get fresh data.
		/// </summary>
		public event EventHandler CardRecordChanged;

		/// <summary>
		/// Raised by RefreshLines, carrying the lines whose amounts the caller wants reapplied
		/// after the rebuild.
		/// </summary>
		public event EventHandler<ReceivePaymentEventLineEventListArgs> ListRefreshed;

		public UIReceivePaymentEvent(IReceivePaymentEvent busObj) : base(busObj)
		{
		}

		/// <summary>
		/// A payment is foreign exactly when a foreign currency id is set; IsLocalPayment is its
		/// complement.
		/// </summary>
		public bool IsForeignPayment
		{
			get
			{
				return ForeignCurrencyId != null;
			}
		}

		public bool IsLocalPayment
		{
			get
			{
				return ForeignCurrencyId == null;
			}
		}

		public bool ShowCurrencySelection
		{
			get { return Context.CompanyPreferences.UseMultiCurrency2; }
		}

		/// <summary>
		/// Hides the base property to return the typed object; gives null if the base object is not
		/// an IReceivePaymentEvent.
		/// </summary>
		public new IReceivePaymentEvent BusinessObject
		{
			get { return base.BusinessObject as IReceivePaymentEvent; }
		}

		#region Text Convert

		/// <summary>
		/// Each caption below is built by GetForeignizedLabel from the payment's foreign currency
		/// code and is tagged with the property it is computed from.
		/// </summary>
		[DependsOn("ForeignCurrencyCode")]
		public string AmountReceivedText
		{
            get { return ModelUtils.GetForeignizedLabel("Amount Received", ForeignCurrencyCode, ":"); }
		}

		[DependsOn("ForeignCurrencyCode")]
		public string TotalAppliedText
		{
			get { return ModelUtils.GetForeignizedLabel("Total Applied", ForeignCurrencyCode, ":"); }
		}

		[DependsOn("ForeignCurrencyCode")]
		public string FinanceChargeText
		{
			get { return ModelUtils.GetForeignizedLabel("Finance Charge", ForeignCurrencyCode, ":"); }
		}

		[DependsOn("ForeignCurrencyCode")]
		public string TotalReceivedText
		{
			get { return ModelUtils.GetForeignizedLabel("Total Received", ForeignCurrencyCode, ":"); }
		}

		[DependsOn("ForeignCurrencyCode")]
		public string OutOfBalanceText
		{
			get { return ModelUtils.GetForeignizedLabel("Out of Balance", ForeignCurrencyCode, ":"); }
		}

		[DependsOn("ForeignCurrencyCode")]
		public string RealisedGainLossText
		{
			// The realised gain or loss is a local-currency figure, so it is labelled with the
			// local code only for foreign payments and passes null otherwise.
			get { return ModelUtils.GetForeignizedLabel("Realised Gain/Loss", IsForeignPayment ? Context.CompanySettings.LocalCurrencyFormat.CurrencyCode : null, ":"); }
		}

		[DependsOn("ForeignCurrencyCode")]
		public string AmountForeignColumnCaption 
		{
			get { return ModelUtils.GetForeignizedLabel("Amount", ForeignCurrencyCode, string.Empty); }
		}

		[DependsOn("ForeignCurrencyCode")]
		public string DiscountForeignColumnCaption
		{
			get { return ModelUtils.GetForeignizedLabel("Discount", ForeignCurrencyCode, string.Empty); }
		}

		[DependsOn("ForeignCurrencyCode")]
		public string TotalDueForeignColumnCaption
		{
			get { return ModelUtils.GetForeignizedLabel("Due", ForeignCurrencyCode, string.Empty); }
		}

		/// <summary>
		/// Labels the local due column with the local code only when a foreign due column sits
		/// beside it.
		/// </summary>
		[DependsOn("ForeignCurrencyId")]
		public string TotalDueColumnCaption
		{
			get
			{
				string localCurrencyCode = Context.CompanySettings.LocalCurrencyFormat.CurrencyCode;

				return IsForeignPayment
                    ? string.Format("Due ({0})", localCurrencyCode)
				    : "Due";
			}
		}

		[DependsOn("ForeignCurrencyCode")]
		public string AmountAppliedForeignColumnCaption
		{
			get { return ModelUtils.GetForeignizedLabel("Applied", ForeignCurrencyCode, string.Empty); }
		}

		[DependsOn("ForeignCurrencyCode")]
		public string BtnReceiveAllText
		{
			get { return ModelUtils.GetForeignizedLabel("Receive A&ll", ForeignCurrencyCode, string.Empty); }
		}

		[DependsOn("ForeignCurrencyCode", "AmountReceived")]
		public string TotalOwedLocalText
		{
			// Shows the local equivalent of the payment. When the foreign side balances, it shows
			// applied plus finance charge; otherwise it shows AmountReceived. For example, 100.004
			// applied plus 5 charge gives "= 105.00" and the local code. It is empty when there is
			// no Context.
			get { return Context != null ? string.Format("= {0:N2} {1}", OutOfBalanceForeign == 0 ? Decimal.Round(TotalApplied + FinanceCharge, 2) : Decimal.Round(AmountReceived, 2), Context.CompanySettings.LocalCurrencyFormat.CurrencyCode) : string.Empty; }
		}

		#endregion

		public decimal Balance
		{
			get
			{
				// Zero without an account; otherwise the balance is taken in the account lookup's
				// own currency, chosen by the account's foreign currency rather than the
				// payment's.
				return Account != null ? AccountLookup.ForeignCurrencyId == null ? AccountLookup.CurrentBalance : AccountLookup.CurrentBalanceForeign : 0;
			}
		}


		/// <summary>
		/// The business line that carries the finance charge; the FinanceCharge setter adds it to
		/// or removes it from BusinessObject.Lines.
		/// </summary>
		public IReceivePaymentToSaleEventLine FinanceChargeLine { get; set; }

		public int NumberOfDiscounts
		{
			// Only new events count anything. It counts lines in the payment's currency that are
			// discount lines with DiscountRequired set.
			get { return IsNew && Lines != null ? (Lines.Where(a => a.ForeignCurrencyId == ForeignCurrencyId).OfType<IUISourceSaleObjectDiscountLine>()).Count(x => x.DiscountRequired) : 0; }
		}

		public int NumberOfOverpayments
		{
			// Counts lines where the applied amount exceeds the amount due in the payment's
			// currency, skipping lines with nothing applied. For example, due 50 and applied 60
			// gives -10, which is counted.
			get { return IsNew && Lines != null ? (Lines.Count(x => (IsForeignPayment ? x.TotalDueForeign - x.AppliedAmountForeign : x.TotalDue - x.AppliedAmount) < 0 && (IsForeignPayment ? x.AppliedAmountForeign : x.AppliedAmount) != 0)) : 0; }
		}

		/// <summary>
		/// Lines change only for a new, non-reversal event with a card; in every other case only
		/// the flag is stored.
		/// </summary>
		public bool IncludeClosedLines
		{
			get { return _includeClosed; }
			// _includeClosed is assigned only at the end, so if reading Lines here triggers the
			// lazy build, that build still sees the old value and does not add closed sales twice.
			set
			{
				if (_includeClosed != value)
				{
					if (IsNew && !IsReversal)
					{
						if (BusinessObject.CardId != null)
						{
							if (value)
							{
								// Fetches closed sales from the service on every switch-on and
								// appends them oldest first after the existing lines, without
								// re-sorting the grid.
								_closedSales = PresenationService.GetSaleClosedDiscount(BusinessObject.CardId.Value);

								foreach (var sale in _closedSales.OrderBy(x => x.DateOccurred))
								{
									var saleLineInput = BuildUIObject<ISaleDiscountSummary, UIReceivePaymentEventLineInput>(sale);

									saleLineInput.InjectParentEvent(this);

									var newSaleLine = ReceivePaymentEventService.GetNewSaleEventLine();
									newSaleLine.SaleEventId = sale.Id;
									// Every closed summary gets a sale event line against trade
									// debtors, whatever its type.
									newSaleLine.AccountId = GetTradeDebitorsAccountId();

									saleLineInput.InjectNewSaleLine(newSaleLine);

									Lines.Add(saleLineInput);
								}
							}
							else
							{
								// Walks backwards so that RemoveAt does not shift indices the loop
								// has yet to visit.
								for (int i = Lines.Count - 1; i >= 0; i--)
								{
									// Closed lines are recognised by comparing their Status text
									// with the localized close-invoice status string.
									if (_lines[i].Status == Languages.Enum_SaleRegisterStatus_CloseInvoice)
									{
										var lineSaleId = _lines[i].SaleId;

										// Removes only the first business line whose SaleEventId
										// matches the grid line's sale.
										var saleEventLine = BusinessObject.Lines.OfType<IReceivePaymentToSaleEventLine>().FirstOrDefault(
											x => x.SaleEventId == lineSaleId);

										if (saleEventLine != null)
											BusinessObject.Lines.Remove(saleEventLine);

										_lines.RemoveAt(i);
									}
								}
							}
						}
					}

					_includeClosed = value;
				}
			}
		}

		[MultiCurrencyAmountMapping(typeof(IUIReceivePaymentEventLine), "Amount")]
		public decimal TotalApplied
		{
			get
			{
				// Lines with SaleId 0 are excluded from both applied totals.
				return Lines.Where(line => line.SaleId != 0).Sum(line => line.AppliedAmount);
			}
		}

		public decimal TotalAppliedForeign
		{
			get
			{
				return Lines.Where(line => line.SaleId != 0).Sum(line => line.AppliedAmountForeign);
			}
		}

		public decimal TotalAppliedProxy
		{
			get { return IsForeignPayment ? TotalAppliedForeign : TotalApplied; }
		}

		/// <summary>
		/// The line's amount is written even when it is zero, and the line stays in
		/// BusinessObject.Lines only while the amount is non-zero. When FinanceChargeLine is null,
		/// only the field is stored.
		/// </summary>
		[MultiCurrencyAmountMapping(typeof (IReceivePaymentToSaleEventLine), "Amount")]
		public decimal FinanceCharge 
		{
			get
			{
				return _financeCharge;
			}
			set
			{
				//Only care about hooking up the Finance Charge when it's set
				if (FinanceChargeLine != null)
				{
					FinanceChargeLine.Amount.Value = value;

					if (value == Decimal.Zero)
					{
						if (BusinessObject.Lines.Contains(FinanceChargeLine))
						{
							//Remove the Finance charge line because it's zero, shouldn't exist on the object.
							BusinessObject.Lines.Remove(FinanceChargeLine);
						}
					}
					else if (!BusinessObject.Lines.Contains(FinanceChargeLine))
					{
						BusinessObject.Lines.Add(FinanceChargeLine);
					}
				}

				_financeCharge = value;
			}
		}

		public decimal FinanceChargeForeign 
		{
			get 
			{
				return _financeChargeForeign;
			}
			set 
			{
				_financeChargeForeign = value; //Local value recalculated in case Exchange Rate changed.
				CalculateFinanceChargeFromForeign();
			}
		}

		private void CalculateFinanceChargeFromForeign()
		{
			// Divides the foreign amount by the rate, using 1 when no rate is set. For example,
			// 110 at rate 1.1 gives 100.00 local. It goes through the FinanceCharge setter so that
			// the business line follows.
			FinanceCharge = RoundingUtility.RoundLocalCurrency(_financeChargeForeign / CurrencyExchangeRate.GetValueOrDefault(1));
		}

		public decimal FinanceChargeProxy
		{
			// Finance Charge doesn't really get "rounded" until we save
			get { return IsForeignPayment ? FinanceChargeForeign : FinanceCharge; }

			// The foreign route also recalculates the local finance charge through
			// FinanceChargeForeign.
			set
			{
				if (IsForeignPayment)
					FinanceChargeForeign = value;
				else
					FinanceCharge = value;
			}
		}

        /// <summary>
        /// Raises PropertyChanged on every set, which TotalOwedLocalText's dependency relies on.
        /// </summary>
        public decimal AmountReceived
        {
            get
            {
                return _amountReceived;
            }
            set
            {
                _amountReceived = value;
                OnPropertyChanged(ObjectDescriber.GetName(() => AmountReceived));
            }
        }

		/// <summary>
		/// Recalculates the local amount, but only for foreign payments; for local payments the
		/// foreign value is stored alone.
		/// </summary>
		public decimal AmountReceivedForeign
		{
			get
			{
				return _amountReceivedForeign;
			}
			set
			{
				_amountReceivedForeign = value;
				CalculateAmountOwedFromForeign();
			}
		}

		private void CalculateAmountOwedFromForeign()
		{
			if (!IsForeignPayment)
				return;

			// Rounds to 2 places away from zero with a default rate of 1. For example, 100.01 / 2
			// = 50.005 becomes 50.01. This differs from the finance charge, which uses
			// RoundLocalCurrency.
			AmountReceived = Decimal.Round(_amountReceivedForeign / CurrencyExchangeRate.GetValueOrDefault(1), 2, MidpointRounding.AwayFromZero);
		}

		public decimal AmountReceivedProxy
		{
			get { return IsForeignPayment ? AmountReceivedForeign : AmountReceived; }

			set
			{
				if (IsForeignPayment)
					AmountReceivedForeign = value;
				else
					AmountReceived = value;
			}
		}

		/// <summary>
		/// Positive means money received but not yet applied. For example, received 150, applied
		/// 120 and charge 10 gives 20.
		/// </summary>
		public decimal OutOfBalance
		{
			get { return AmountReceived - (TotalApplied + FinanceCharge); }
		}

		public decimal GainOrLossAmount 
		{
			get { return _gainOrLossAmount; }
			set
			{
				_gainOrLossAmount = value;
				OnPropertyChanged("GainOrLossAmount");
			}
		}

		[DependsOn("GainOrLossAmount")]
		public string RealisedGainOrLossAmount 
		{
			// Displays the stored value rounded to local-currency precision with two decimals.
			get { return string.Format("{0:N2}", RoundingUtility.RoundLocalCurrency(GainOrLossAmount)); }
		}

		public decimal OutOfBalanceForeign
		{
			get { return AmountReceivedForeign - (TotalAppliedForeign + FinanceChargeForeign); }
		}

		public decimal OutOfBalanceProxy
		{
			get { return IsForeignPayment ? OutOfBalanceForeign : OutOfBalance; }
		}

		public UIPaymentMethod PaymentMethod
		{
			get 
			{
				// Reading this may create PaymentDetails lazily. The method is cached only once it
				// is non-null, so a null method is looked up again on each read.
				return _paymentMethod ?? (_paymentMethod = PaymentDetails == null
					? null
					: PaymentDetails.PaymentMethod);
			}
			set
			{
				// Keeps the details object in step when one exists; otherwise only the cached
				// value is kept.
				if (PaymentDetails != null)
				{
					PaymentDetails.PaymentMethod = value;
				}

				_paymentMethod = value;
			}
		}

		[BusinessEntityPropertyMapping("PaymentBankingDetails")]
		public UIPaymentDetails PaymentDetails 
		{
			// Resolves details in this order: the business object's own, then the container's
			// cached NewPaymentDetails, then a fresh one from the service. The result is assigned
			// through the setter so the business object is linked too.
			get
			{
				//Only get generated when accessed - don't generate during merge
				if (_paymentDetails == null)
				{
					var receivePaymentDetailsBo = BusinessObject.PaymentBankingDetails;

					if (receivePaymentDetailsBo == null)
					{
						var context = Context as ReceivePaymentContext;
						if (context != null)
						{
							//Get the container's cached instance of payment details - this can then be replaced by the merging logic.
							receivePaymentDetailsBo = context.GetContainerObject().NewPaymentDetails;
						}
					}

					if (receivePaymentDetailsBo == null)
					{
						//OK, we can't get a payment details instance, so we'll have to create one ourselves, that normally should never happen, just making sure we don't throw a NullReference when the 
						//business platform returns null
						receivePaymentDetailsBo = ReceivePaymentEventService.GetNewPaymentDetails(); //The service will return an empty PaymentDetails instance, just like it would in a To New request.
					}


					PaymentDetails = BuildUIObject<IPaymentDetails, UIPaymentDetails>(receivePaymentDetailsBo);
				}

				return _paymentDetails;
			}
			set
			{
				_paymentDetails = value;
				// Keeps BusinessObject.PaymentBankingDetails pointing at the wrapped object, and
				// clears it when the value is null.
				BusinessObject.PaymentBankingDetails = value == null ? null : value.BusinessObject;
			}
		}

		internal IReceivePaymentEventService ReceivePaymentEventService
		{
			// A service is created on every access; it is not cached.
			get { return Context.CreateService<IReceivePaymentEventService>(); }
		}

		internal IPresentationSalesService PresentationSalesService
		{
			get { return _presentationSalesService ?? (_presentationSalesService = Context.CreateService<IPresentationSalesService>()); }
		}

		/// <summary>
		/// For a new, non-reversal event with a card, input lines are built from sale summaries.
		/// Otherwise the existing business lines are wrapped. A new event with no card gets an
		/// empty list.
		/// </summary>
		public IList<IUIReceivePaymentEventLine> Lines
		{
			get
			{

				if (_lines == null)
				{
					_lines = new BindingList<IUIReceivePaymentEventLine>();

					var lineData = new List<IUIReceivePaymentEventLine>();

					if (IsNew && !BusinessObject.IsReversal)
					{
						if (BusinessObject.CardId != null)
						{
							//We're in context of a ReceivePaymentUI component
							var receivePaymentContainer = Context is ReceivePaymentContext ? ((ReceivePaymentContext) Context).GetContainerObject() : null;
						    
							// The container is only available when Context is a
							// ReceivePaymentContext.
							if (receivePaymentContainer != null)
							{
								//Optimized context, Initiate card sale summary in the container is there's none
								InitIfRequiredContainerCardSaleSummary(receivePaymentContainer, BusinessObject.CardId.Value);

                                // IncludeClosedLines is read here, so closed sales join the first
                                // build only if the flag was already on.
                                if (IncludeClosedLines)
								    _closedSales = receivePaymentContainer.CardSaleSummary.SaleClosedDiscountsSummary;

								_openSales = receivePaymentContainer.CardSaleSummary.SaleOpenDiscountsSummary;
							}
							else
							{
                                if (IncludeClosedLines)
								    _closedSales = PresenationService.GetSaleClosedDiscount(BusinessObject.CardId.Value);
                                
                                _openSales = PresenationService.GetSaleOpenDiscount(BusinessObject.CardId.Value);
							}
						
							IEnumerable<ISaleDiscountSummary> saleDiscs = _openSales;

							// Union drops summaries that compare equal, so a sale present in both
							// lists appears once.
							if (IncludeClosedLines && _closedSales != null)
								saleDiscs = saleDiscs.Union(_closedSales);

							// Separate counters pair the nth sale summary with the container's nth
							// pre-created sale event line and the nth order summary with the nth
							// order line. Once those run out, or the summary belongs to another
							// card, the service supplies new lines.
							int receivePaymentToSaleEventLineIndex = 0;
							int receivePaymentToSaleOrderLineIndex = 0;

							foreach (var sale in saleDiscs)
							{
								var saleLineInput = BuildUIObject<ISaleDiscountSummary, UIReceivePaymentEventLineInput>(sale);

								saleLineInput.InjectParentEvent(this);

								if (saleLineInput.LineType == SaleRegisterType.Sale)
								{
									IReceivePaymentToSaleEventLine newSaleEventLine;
                                    if (receivePaymentContainer != null && receivePaymentContainer.CardSaleSummary != null)
								    {
                                        if (receivePaymentContainer.CardSaleSummary.Card.Id == BusinessObject.CardId.Value && receivePaymentContainer.CardSaleSummary.NewReceivePaymentToSaleEventLines != null 
                                            && receivePaymentContainer.CardSaleSummary.NewReceivePaymentToSaleEventLines.Count() > receivePaymentToSaleEventLineIndex)
                                        {
                                            newSaleEventLine = receivePaymentContainer.CardSaleSummary.NewReceivePaymentToSaleEventLines.ElementAt(receivePaymentToSaleEventLineIndex);

                                            receivePaymentToSaleEventLineIndex++;
                                        }
										else
										{
											// there is a possibility of this else being called when CardSaleSummary has been invalidated by a refresh as a result of
											// the previous call to the service, however at this point we know the service since it will have had the same refresh
											// so we know the next line of data matches.
											newSaleEventLine = ReceivePaymentEventService.GetNewSaleEventLine();
										}
                                    }
                                    else
                                    {
                                        newSaleEventLine = ReceivePaymentEventService.GetNewSaleEventLine();   
                                    }

									// Sale lines post to the trade debtors account and order lines
									// to the deposits collected account.
									newSaleEventLine.SaleEventId = sale.Id;
									newSaleEventLine.AccountId = GetTradeDebitorsAccountId();

									saleLineInput.InjectNewSaleLine(newSaleEventLine);
								}
								else if (saleLineInput.LineType == SaleRegisterType.Order)
								{
									IReceivePaymentToSaleOrderLine newSaleOrderLine;
								    if (receivePaymentContainer != null && receivePaymentContainer.CardSaleSummary != null)
								    {
								        if (receivePaymentContainer.CardSaleSummary.Card.Id == BusinessObject.CardId.Value && receivePaymentContainer.CardSaleSummary.NewReceivePaymentToSaleOrderLines != null 
                                            && receivePaymentContainer.CardSaleSummary.NewReceivePaymentToSaleOrderLines.Count() > receivePaymentToSaleOrderLineIndex)
								        {
											newSaleOrderLine = receivePaymentContainer.CardSaleSummary.NewReceivePaymentToSaleOrderLines.ElementAt(receivePaymentToSaleOrderLineIndex);

									        receivePaymentToSaleOrderLineIndex++;
								        }
										else
										{
											// there is a possibility of this else being called when CardSaleSummary has been invalidated by a refresh as a result of
											// the previous call to the service, however at this point we know the service since it will have had the same refresh
											// so we know the next line of data matches.
											newSaleOrderLine = ReceivePaymentEventService.GetNewSaleOrderLine();
										}
                                    }
                                    else
								    {
                                        newSaleOrderLine = ReceivePaymentEventService.GetNewSaleOrderLine();   
								    }

									newSaleOrderLine.SaleOrderId = sale.Id;
									newSaleOrderLine.AccountId = GetDepositsCollectedAccountId();

									saleLineInput.InjectNewSaleLine(newSaleOrderLine);
								}

								lineData.Add(saleLineInput);

								// Discounts are reset only after the parent event and the new
								// business line have been injected.
								saleLineInput.ResetDiscount();
							}
						}
					}
					else
					{
						// Business lines of any other type are not shown in the grid.
						foreach (var line in BusinessObject.Lines)
						{
							if (line is IReceivePaymentToSaleEventLine)
							{
								lineData.Add(BuildUIObject<IReceivePaymentToSaleEventLine, UIReceivePaymentToSaleEventLine>(line as IReceivePaymentToSaleEventLine));
							}

							if (line is IReceivePaymentToSaleOrderLine)
							{
								lineData.Add(BuildUIObject<IReceivePaymentToSaleOrderLine, UIReceivePaymentToSaleOrderLine>(line as IReceivePaymentToSaleOrderLine));
							}
						}
					}

					//Need to get the collection sorted in the expected form.
					//Date has been calculated in Global Local time by presentation service so do not need to take in to account time zone
					lineData.OrderByDescending(o => o.StatusCode).ThenBy(o => o.Date).ThenBy(o => o.LinkedInvoiceNumber).ForEach(s => _lines.Add(s));
				}

				// Runs on every read, not just after a build, so HasLines follows lines added or
				// removed later.
				BusinessObject.HasLines = _lines.Any();

				return _lines;
			}
		}

		/// <summary>
		/// Clears the business lines and drops the cache but does not rebuild. The rebuild happens
		/// on the next read of Lines, for example by a ListRefreshed handler that reapplies
		/// linesWithAmounts.
		/// </summary>
		public void RefreshLines(IList<IUIReceivePaymentEventLine> linesWithAmounts)
		{
			BusinessObject.Lines.Clear();

			//Reset _lines to null so we hit the backend to refresh the line items.
			_lines = null;
			if (ListRefreshed != null)
				ListRefreshed(this, new ReceivePaymentEventLineEventListArgs(linesWithAmounts));
		}

		/// <summary>
		/// Reloads the summary when it is missing or was loaded for a different card.
		/// </summary>
		private void InitIfRequiredContainerCardSaleSummary(IReceivePaymentContainer container, int cardId)
		{
            if (container.CardSaleSummary == null
				|| container.CardSaleSummary.Card == null
				|| container.CardSaleSummary.Card.Id != cardId)
			{
				container.CardSaleSummary = PresentationSalesService.GetCardSaleSummary(cardId);
			}
		}

		/// <summary>
		/// Reads Lines, which may trigger a build, and returns the first sale event line flagged as
		/// a finance charge, or null.
		/// </summary>
		public IUIReceivePaymentEventLine LocateFinanceCharge()
		{
			return Lines
				.OfType<UIReceivePaymentToSaleEventLine>()
				.FirstOrDefault(x => x.IsFinanceCharge);
		}

		/// <summary>
		/// A new service is created on each access; IncludeClosedLines, the non-container branch of
		/// Lines and HasClosedSales go through this property.
		/// </summary>
		IPresentationSalesService PresenationService
		{
			get
			{
				return Context.CreateService<IPresentationSalesService>();
			}
		}

		#region Mapped Properties

		[BusinessEntityPropertyMapping("DocumentActionIntended")]
		public UIDocumentAction ReceiptStatus
		{
			// Translates between the business object's intended document action and the UI enum in
			// both directions.
			get { return UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.DocumentActionIntended); }
			set { BusinessObject.DocumentActionIntended = UIDocumentActionMethods.ConvertUIDocumentActionToDocumentAction(value); }
		}

		#endregion

		#region Mapping Overrides

		IReceivePaymentEvent IUIObject<IReceivePaymentEvent>.BusinessObject
		{
			get { return base.BusinessObject as IReceivePaymentEvent; }
		}

		/// <summary>
		/// Only delegates to the base; the attribute ties its validation to AccountId.
		/// </summary>
		[SecondaryValidationPropertyMapping("AccountId")]
		public override int? ForeignCurrencyId
		{
			get { return base.ForeignCurrencyId; }
			set
			{
				base.ForeignCurrencyId = value;
			}
		}

		#endregion

		#region Overridden Methods

		void IUIObject<IReceivePaymentEvent>.InjectBusinessObject(IReceivePaymentEvent businessObject)
		{
			InjectBusinessObject(businessObject);
		}

		/// <summary>
		/// Resets discounts only on lines that are already built; unbuilt lines get ResetDiscount
		/// during their build anyway.
		/// </summary>
		protected override void OnAfterDateOccurred()
		{
			base.OnAfterDateOccurred();

			if (IsNew && !IsReversal)
			{
				if (_lines != null)
				{
					//We want to reset the discounts if the Date Received is changed.
					foreach (var line in _lines.OfType<UIReceivePaymentEventLineInput>())
					{
						line.ResetDiscount();
					}
				}
			}
		}

		/// <summary>
		/// For new, non-reversal events, drops all cached line data and clears the business lines.
		/// It keeps a non-zero finance charge line, defaults the payment details from the customer,
		/// and then raises CardRecordChanged.
		/// </summary>
		protected override void OnAfterCardChanged()
		{
			base.OnAfterCardChanged();

			if (IsNew && !IsReversal)
			{
				//Reset lines
				_lines = null;
				_closedSales = null;
				_openSales = null;

				//clear business object lines to prevent lazy loading if we need the lines
				BusinessObject.Lines.Clear();
				
				//Add the finance charge back if it's not zero
				if (FinanceChargeLine != null && FinanceChargeLine.Amount.Value != 0)
				{
					BusinessObject.Lines.Add(FinanceChargeLine);
				}

				//Default to the customer's payment method and bank account
				if (Card != null && Card.Type == CardType.Customer)
				{
					var customer = CardEntity.BusinessObject as ICustomer; //Can't use Card as it doesn't return System and Other Cards when you use the Entity Kind. BO needed to get Payment Details.
					// Customer details with a non-zero payment method id replace the details and
					// the cached method. Otherwise the details come from the customer or the
					// service, and the previously chosen method is kept.
					if (customer != null
						 && customer.PaymentDetails != null
						 && customer.PaymentDetails.PaymentMethodId != 0)
					{
						//Set the customer defaults (if we have a customer that is not the "No Customer Card" which does not have Payment Details).
						var paymentDetails = new UIPaymentDetails(customer.PaymentDetails);
						paymentDetails.SetContext(Context);
						paymentDetails.SetValidator(ValidationService);
						PaymentDetails = paymentDetails;

						//We need to set the bank account for the payment selected at UI instead of customer card's PaymentDetail.BankAccount
						if (paymentDetails != null && paymentDetails.PaymentMethod != null)
						{
							_paymentMethod = paymentDetails.PaymentMethod;
						}
					}
					else
					{
						//Prepopulate the payment details UI object with the company preferences set up the system preferences.
						//If we leave it null, then we'll need to handle the mapping when we create the new receive payment event dto.
						var paymentDetails = new UIPaymentDetails(customer?.PaymentDetails ?? ReceivePaymentEventService.GetNewPaymentDetails());
						paymentDetails.SetContext(Context);
						paymentDetails.SetValidator(ValidationService);
						PaymentDetails = paymentDetails;
						PaymentDetails.PaymentMethod = _paymentMethod;
					}
				}

				if (CardRecordChanged != null)
					CardRecordChanged(this, EventArgs.Empty);
			}
		}

		protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
		{
			// Only lines in the payment's currency that are Open or PartiallyApplied are revalued,
			// and then the local amount received is recalculated. The finance charge is not
			// recalculated here.
			foreach (var line in Lines.Where(a => string.Equals(a.ForeignCurrencyCode, ForeignCurrencyCode) && (a.StatusCode == SaleRegisterStatus.Open || a.StatusCode == SaleRegisterStatus.PartiallyApplied)))
				line.HandleExchangeRateChange(oldExchangeRate, newExchangeRate);

			CalculateAmountOwedFromForeign();
		}

	    /// <summary>
	    /// Cached after the first lookup; First throws when no trade debtors default exists.
	    /// </summary>
	    private int GetTradeDebitorsAccountId()
	    {
			if (_tradeDebitorsId == null)
			    _tradeDebitorsId = Context.DefaultAccounts.First(a => a.SettingType == DefaultAccountSettingType.TradeDebitors).AccountId;

		    return _tradeDebitorsId.Value;
	    }

		/// <summary>
		/// Same caching as the trade debtors lookup, but for the deposits collected default used by
		/// order lines.
		/// </summary>
		private int GetDepositsCollectedAccountId()
		{
			if (_depositsCollectedAccountId == null)
				_depositsCollectedAccountId = Context.DefaultAccounts.First(a => a.SettingType == DefaultAccountSettingType.DepositsCollected).AccountId;

			return _depositsCollectedAccountId ?? -1;
		}

		#endregion

		#region Card Charges

		public decimal CardChargeAmount
		{
			// Always the local amount received, even for foreign payments.
			get { return AmountReceived; }
		}

		public bool UpdateCustomerPaymentDetails
		{
			// True only for customer cards, whatever was set.
			get { return Card != null && Card.Type == CardType.Customer && _updateCustomerPaymentDetails; }
			set { _updateCustomerPaymentDetails = value; }
		}

		public bool IsEditPaymentMethodAllowed
		{
			get { return _isEditPaymentMethodAllowed; }
			set
			{
				_isEditPaymentMethodAllowed = value;
			}
		}

		#endregion

		/// <summary>
		/// Returns false without a card. Otherwise it uses the cached list, then the container's
		/// summary, then the service, and caches the result in _closedSales, which RequireReset
		/// consults.
		/// </summary>
		public bool HasClosedSales()
		{
			if (Card != null)
			{
				//Avoid round trip if possible
				if (_closedSales == null)
				{
					var context = Context as ReceivePaymentContext;
					if (context != null)
					{
						var container = context.GetContainerObject();
						if (container != null && container.CardSaleSummary != null && container.CardSaleSummary.SaleClosedDiscountsSummary != null)
						{
							_closedSales = container.CardSaleSummary.SaleClosedDiscountsSummary;
							return _closedSales.Count() > 0;
						}
					}

					//Fallback when not in sales context or sale summary not hooked up.
					_closedSales = PresenationService.GetSaleClosedDiscount(Card.Id);
				}

				return _closedSales.Count() > 0;
			}
			return false;
		}

		#region IBusinessRuleTarget implemenation

		/// <summary>
		/// Acts only on new events. It invalidates when a sale or order was added, or when the
		/// changed record is in the cached summaries with the same register type. Other notified
		/// types keep the Payment type for that check. It always returns false, because the reset
		/// is done here.
		/// </summary>
		public new bool RequireReset(BusinessObjectChangeNotificationContext boContext)
		{
			if (IsNew)
			{
				var saleRegType = SaleRegisterType.Payment;
				var match = false;

				if(boContext.NotifiedType == typeof(ISaleEvent))
				{
					saleRegType = SaleRegisterType.Sale;
					if (boContext.ChangeAction == EntityChangeAction.Add)
					{
						match = true;
					}
				}

				if (boContext.NotifiedType == typeof(ISaleOrder))
				{
					saleRegType = SaleRegisterType.Order;
					if (boContext.ChangeAction == EntityChangeAction.Add)
					{
						match = true;
					}
				}
				bool isInCachedSale = _openSales != null && _openSales.Count(x => x.Id == boContext.RecordId && x.SaleType == saleRegType) > 0
					|| _closedSales != null && _closedSales.Count(x => x.Id == boContext.RecordId && x.SaleType == saleRegType) > 0;

				if (match || isInCachedSale)
				{
					//Storage was updated, we need to refresh our list of lines next time we get them.
					_closedSales = null;
					_openSales = null;
					_lines = null;

					BusinessObject.Lines.Clear();

					if (CardRecordChanged != null)
						CardRecordChanged(this, EventArgs.Empty);
				}
				

			}
			//for New only
			return false;
		}

		#endregion

		/// <summary>
		/// Appends two-decimal precision rules for AmountReceived and FinanceCharge to the base
		/// rules; a null base result is treated as empty.
		/// </summary>
		protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(
			IEnumerable<IUIBusinessRuleDescriptor> uiRules)
		{
			var baseUIRules = base.ExtendUIRules(uiRules);
			var descriptors = new List<IUIBusinessRuleDescriptor>();

			if (baseUIRules != null)
				descriptors.AddRange(baseUIRules);

			descriptors.Add(new UIBusinessRuleDescriptor(GetType(), ObjectDescriber.GetName<UIReceivePaymentEvent, decimal>(e => e.AmountReceived),
																"CommonBusinessRules.DecimalPrecision","CommonBusinessRules.DecimalPrecision"
																,new List<RuleParameter>{new RuleParameter{Name ="", Value = "2"}}));

			descriptors.Add(new UIBusinessRuleDescriptor(GetType(), ObjectDescriber.GetName<UIReceivePaymentEvent, decimal>(e => e.FinanceCharge),
																"CommonBusinessRules.DecimalPrecision","CommonBusinessRules.DecimalPrecision"
																,new List<RuleParameter>{new RuleParameter{Name ="", Value = "2"}}));

			return descriptors;
		}
	}
}
