/*
 * Presents a refund-payment event to the UI, built on a transfer event whose single line holds the
 * local refund amount, the foreign amount and any currency gain or loss. RefundAmountProxy lets
 * the amount be entered in local or foreign currency. A foreign entry is stored on the line,
 * converted to local at the current exchange rate, and the gain or loss against
 * OriginalCreditCurrencyExchangeRate is then recomputed. A change of exchange rate triggers the
 * same recomputation. The customer and the gains/losses account id are looked up once and cached,
 * and address lookup prefers a card given through SetCardForAddress over the event's own card.
 */
using System.Linq;
using System.Linq.Expressions;

using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Events;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;


namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPayRefundEvent : UIBaseTransferEvent,
        IUIEntity<IPayRefundEvent>, IUICardAdressHelper
    {
        /// <summary>
        /// Filled on the first Customer read that finds a card; nothing in this class clears it, so
        /// a later change of Card does not rebuild it.
        /// </summary>
        private UICustomer _customer;
        private UICardLookup _cardForAddress;

        /// <summary>
        /// Cached by GetCurrencyGainsLossesAccountId after its first successful lookup.
        /// </summary>
        private int? _currencyGainsLossesAccountId;

        public UIPayRefundEvent(IPayRefundEvent busObj)
            : base(busObj)
        {
        }

        public new IPayRefundEvent BusinessObject
        {
            get { return base.BusinessObject as IPayRefundEvent; }
        }

        public ISaleEvent LinkedSale { get; set; }

        public bool IsForeignPayment
        {
            // This flag selects the foreign or local path in RefundAmountProxy and
            // CalculateAmountOwedFromForeign.
            get { return this.ForeignCurrencyId != null; }
        }

        public string CustomerName
        {
            get
            {
                return Customer != null ? Customer.CardName : "";
            }
        }

        public UICustomer Customer
        {
            get
            {                
                if (_customer == null && Card != null)
                {
                    _customer = this.BuildUIObject<ICustomer, UICustomer>(CardEntity.BusinessObject as ICustomer);
                }
                return _customer;
            }
        }

        [MultiCurrencyAmountMapping(typeof (UIAccount), "CurrentBalance")]
        public decimal Balance
        {
            get
            {
                // A local-currency account shows its local balance; a foreign one shows its
                // foreign balance, with 0 when that is null.
                if (Account != null)
                {
                    if (Account.ForeignCurrencyId == null) return Account.CurrentBalance.Value;
                    return Account.CurrentBalanceForeign ?? 0M;
                }
                return 0m;
            }
        }


        /// <summary>
        /// CalculateRateGainLoss treats a null rate here as 1.0.
        /// </summary>
        public decimal? OriginalCreditCurrencyExchangeRate { get; set; }

        public IUIMutableAmount RefundAmountMutable
        {
            // A new wrapper over the line's amount is built on each read, and RefundAmount reads
            // and writes through it.
            get { return this.BuildUIObject<IMutableAmount, UIMutableAmount>(Line.Amount); }
        }

        [BusinessEntityPropertyMapping("Amount")]
        [MultiCurrencyAmountMapping(typeof(IPayRefundForSaleEventLine), "Amount")]        
        public decimal RefundAmount
        {
            get { return RefundAmountMutable.Value; }
            set
            {
                // The value is rounded to local-currency precision before storing, and the change
                // notice lets DependsOn properties such as RefundAmountFormatted and
                // GainLossAmount refresh.
                RefundAmountMutable.Value = RoundingUtility.RoundLocalCurrency(value);
                OnPropertyChanged(ObjectDescriber.GetName(() => RefundAmount));
            }
        }

        [DependsOn("RefundAmount")]
        public string RefundAmountFormatted
        {
            get { return RefundAmount.ToString("C"); }
        }

        public decimal RefundAmountForeign
        {
            get { return Line.AmountForeign.GetValueOrDefault(); }
            set
            {
                Line.AmountForeign = value;
                CalculateAmountOwedFromForeign();                
            }
        }

        private void CalculateAmountOwedFromForeign()
        {
            // Local-currency events leave RefundAmount exactly as entered.
            if (!IsForeignPayment)
                return;
                        
            // Local amount is foreign divided by the rate: 100 foreign at rate 1.25 gives 80.00
            // local, and a missing rate counts as 1, so local then equals foreign.
            RefundAmount = RefundAmountForeign/this.CurrencyExchangeRate.GetValueOrDefault(1.0M);
        }

        public decimal RefundAmountProxy
        {
            get
            {
                if (!IsForeignPayment)
                    return RefundAmount;
                
                return RefundAmountForeign;
            }

            set
            {
                // For foreign events the foreign amount is stored first, the local amount is
                // derived from it, and only then is the gain or loss recomputed from the new
                // figures.
                if (IsForeignPayment)
                {
                    RefundAmountForeign = value;
                    CalculateAmountOwedFromForeign();
                    CalculateRateGainLoss();
                }
                else
                {
                    RefundAmount = value;
                }
            }
        }

        [DependsOn("RefundAmount")]
        public string GainLossAmount
        {
            get
            {
                // Shows zero formatted as currency when no gain or loss is stored on the line.
                return Line == null || Line.GainLossAmount == null ? 0M.ToString("C") : Line.GainLossAmount.Value.ToString("C");
            }
        }

        [DependsOn("ForeignCurrencyCode")]
        public string AmountPaidText
        {
            get
            {
                return ModelUtils.GetForeignizedLabel("Amount Paid", ForeignCurrencyCode, ":");
            }
        }

        private IPayRefundForSaleEventLine Line
        {
            get
            {
                // A null, empty or multi-line list throws, so every member that reads Line fails
                // for such an event.
                if (BusinessObject.Lines == null || BusinessObject.Lines.Count != 1)
                    throw new HuxleyDataException(ExceptionCodes.ModelAppServerOrPresentationEntityMismatch, "IPayRefundEvent must only have one line.");
                return BusinessObject.Lines[0];
            }
        }

        [BusinessEntityPropertyMapping("Address")]
        public string Address
        {
            get { return BusinessObject.Address; }
            set { BusinessObject.Address = value; }
        }

        [BusinessEntityPropertyMapping("ChequeAlreadyPrinted")]
        public bool ChequeAlreadyPrinted
        {
            get { return BusinessObject.ChequeAlreadyPrinted; }
            set { BusinessObject.ChequeAlreadyPrinted = value; }
        }

        [BusinessEntityPropertyMapping("DocumentActionIntended")]
        public UIDocumentAction RemittanceStatus
        {
            // The value is converted between the UI and business document-action enums on every
            // read and write.
            get { return UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.DocumentActionIntended); }
            set { BusinessObject.DocumentActionIntended = UIDocumentActionMethods.ConvertUIDocumentActionToDocumentAction(value); }
        }

        IPayRefundEvent IUIObject<IPayRefundEvent>.BusinessObject
        {
            get { return base.BusinessObject as IPayRefundEvent; }
        }

        void IUIObject<IPayRefundEvent>.InjectBusinessObject(IPayRefundEvent businessObject)
        {
            this.InjectBusinessObject(businessObject);
        }

        public UICardLookup CardForAddress
        {
            get { return _cardForAddress; }
        }
                
        public void SetCardForAddress(UICardLookup card)
        {
            _cardForAddress = card;
        }

        public void SetAddress(string address)
        {
            Address = address;
        }

        /// <summary>
        /// Preference order: an explicitly set card, then an empty address when the event has no
        /// card, then the event's own card.
        /// </summary>
        public void SetAddress(int index)
        {
            //If the card for address is provided, use it for a new address.
            //Otherwise default to the originally selected card
            
            if (_cardForAddress != null) //Prefer the card provided if set, otherwise fallback to what the card was from
                Address = AddressFormatter.GetCardFullAddressByIndex(Context, _cardForAddress.Id, index);
            else if (Card == null)
                Address = "";
            else
                Address = CardEntity.GetCardFullAddressByIndex(index);
        }

        /// <summary>
        /// Recomputes the gain or loss whenever the exchange rate changes, so the stored line
        /// values follow the new rate.
        /// </summary>
        protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            CalculateRateGainLoss();
        }

        internal int GetCurrencyGainsLossesAccountId()
        {
            if (_currencyGainsLossesAccountId == null)
            {
                // First throws if no default account has this setting type; the cache is then left
                // null, so the next call tries again.
                _currencyGainsLossesAccountId = Context.DefaultAccounts.First(a => a.SettingType == DefaultAccountSettingType.CurrencyGainsLossesAccount).AccountId;
            }

            return _currencyGainsLossesAccountId.GetValueOrDefault();
        }

        internal void CalculateRateGainLoss()
        {
            // Local-currency events leave the line's gain/loss values untouched.
            if (!ForeignCurrencyId.HasValue)
                return;
            
            var account = GetCurrencyGainsLossesAccountId();
            // This reads the event's own AmountForeign, not the line's.
            var amountForeign = BusinessObject.AmountForeign ?? 0M;

            var originalRate = OriginalCreditCurrencyExchangeRate ?? 1.0M;
            var newRate = CurrencyExchangeRate ?? 1.0M;

            // Both amounts are rounded before subtracting: 100 foreign at original rate 1.25 gives
            // 80.00 and at new rate 1.60 gives 62.50, so 17.50 is stored against the gains/losses
            // account.
            var localAmountAtOriginalCreditRate = RoundingUtility.RoundLocalCurrency(amountForeign/originalRate);
            var localAmountAtNewRate = RoundingUtility.RoundLocalCurrency(amountForeign / newRate);
            var gainLossAmount = localAmountAtOriginalCreditRate - localAmountAtNewRate;

            if (gainLossAmount == 0) //No currency gains or losses. Clear this gains or losses line
            {
                Line.GainLossAccountId = null;
                Line.GainLossAmount = null;
                return;
            }

            // A nonzero difference, positive or negative, is written to the line together with the
            // gains/losses account.
            Line.GainLossAccountId = account;
            Line.GainLossAmount = gainLossAmount;
        }
    }
}
