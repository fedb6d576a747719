/*
 * Wraps a transfer-event business object so the UI can bind to it. Account, account lookup, card,
 * card entity and currency wrappers are built lazily from ids on the wrapped object and cached.
 * Setters write the ids back and clear dependent caches, then let subclasses react through the
 * OnAccountChanged and OnAfterCardChanged hooks. When no foreign currency id is set, currency
 * reads fall back to the local currency id.
 */
#region Using Directives

using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Currency;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.EntityData;
using VALNEVIK.Huxley.API.LocalLibrary;
using VALNEVIK.Huxley.API.Services;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
#endregion Using Directives

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIBaseTransferEvent : UIBusinessEvent, IUIBaseTransferEvent
    {
        private UIAccount _account;
        private UIAccountLookup _accountLookup;
        private UICardLookup _card;
        protected UICard _cardEntity;
        private UICurrencyLookup _currencyLookup;
        /// <summary>
        /// Used as the lookup id when ForeignCurrencyId is null, and treated by the CurrencyLookup
        /// setter as meaning no foreign currency.
        /// </summary>
        private const int LocalCurrencyId = 0;

        public UIBaseTransferEvent(IBaseTransferEvent baseTransferEvent)
            : base(baseTransferEvent)
        { }

        /// <summary>
        /// Hides the base property to give a typed view of the same wrapped object; the `as` cast
        /// gives null if the base holds something else.
        /// </summary>
        public new IBaseTransferEvent BusinessObject
        {
            get
            {
                return base.BusinessObject as IBaseTransferEvent;
            }
        }

        /// <summary>
        /// Hides the base method so that callers using this type can only inject an
        /// IBaseTransferEvent.
        /// </summary>
        public new void InjectBusinessObject(IBaseTransferEvent businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping("AccountId")]
        [SecondaryValidationPropertyMapping("CardId")]
        public UIAccount Account
        {
            get
            {
                if (_account == null)
                {
                    // Built once from AccountId and reused until the setter replaces it or
                    // ResetAccount clears it.
                    _account = this.BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.AccountId);
                }
                return _account;
            }

            set
            {
                var oldValue = BusinessObject.AccountId;
                // The old id is compared with the new one, so passing an account with the same id
                // as before (say 5 and 5), or null when the id is already null, does not fire
                // OnAccountChanged.
                bool isChanged = (value != null && oldValue != value.Id) || (value == null && oldValue != null);
                _account = value;
                if (value != null)
                {
                    BusinessObject.AccountId = value.Id;
                    // A cached lookup for a different account is dropped so the AccountLookup
                    // getter rebuilds it from the new AccountId.
                    if (_accountLookup != null && _accountLookup.Id != value.Id)
                    {
                        _accountLookup = null;
                    }
                }
                else
                {
                    BusinessObject.AccountId = null;
                    _accountLookup = null;
                }
                // The hook runs after AccountId and the caches are updated, so overrides see the
                // new state.
                if (isChanged)
                {
                    OnAccountChanged();
                }
            }
        }

        protected virtual void OnAccountChanged()
        {
        }


        [BusinessEntityPropertyMapping("AccountId")]
        [SecondaryValidationPropertyMapping("CardId")]
        public UIAccountLookup AccountLookup
        {
            get
            {
                if (_accountLookup == null)
                {
                    // With no AccountId the getter returns null and tries again on the next read.
                    if (BusinessObject.AccountId.HasValue)
                    {
                        _accountLookup = this.BuildLookup<UIAccountLookup, IAccountLookup>(BusinessObject.AccountId);
                    }
                }
                return _accountLookup;
            }
        }

        [BusinessEntityPropertyMapping("CardId")]
        [SecondaryValidationPropertyMapping("AccountId")]
        public UICardLookup Card
        {
            get
            {
                if (_card == null)
                {
                    _card = this.BuildLookup<UICardLookup, ICardLookup>(BusinessObject.CardId);
                }
                return _card;
            }
            set
            {
                // This is a reference comparison: a different instance with the same id still
                // clears the card entity and fires OnAfterCardChanged.
                if (_card != value)
                {
                    // Clears the cached entity so CardEntity is rebuilt for the new CardId.
                    _cardEntity = null;
                    _card = value;
                    if (value != null)
                    {
                        BusinessObject.CardId = value.Id;
                    }
                    else
                    {
                        BusinessObject.CardId = null;
                    }

                    OnAfterCardChanged();
                }
            }
        }

        public virtual UICard CardEntity
        {
            get
            {
                if (_cardEntity == null)
                {
                    // In a receive-payment context, the card already held by the container's sale
                    // summary is reused when its id matches CardId.
                    var context = Context as ReceivePaymentContext;
                    if (context != null)
                    {
                        var containerObject = context.GetContainerObject();
                        if (containerObject != null
                            && containerObject.CardSaleSummary != null
                            && containerObject.CardSaleSummary.Card != null
                            && containerObject.CardSaleSummary.Card.Id == BusinessObject.CardId)
                        {
                            _cardEntity = this.BuildUIObject<ICard, UICard>(containerObject.CardSaleSummary.Card);
                            return _cardEntity;
                        }
                    }

                    // In a purchase context, the selected supplier is used as the card when its id
                    // matches CardId.
                    if (Context is EnterPurchaseContext purchaseContext)
                    {
                        var containerObject = purchaseContext.GetContainerObject();
                        if (containerObject != null
                            && containerObject.SelectedSupplier != null
                            && containerObject.SelectedSupplier.Id == BusinessObject.CardId)
                        {
                            _cardEntity = this.BuildUIObject<ICard, UICard>((ICard)containerObject.SelectedSupplier);
                            return _cardEntity;
                        }
                    }
                    // Reached when no context object matched; the entity is built from CardId
                    // through the card service type.
                    _cardEntity = this.BuildUIObject<IIntCardService, ICard, UICard>(BusinessObject.CardId);
                }
                return _cardEntity;
            }
        }

        protected virtual void OnAfterCardChanged()
        {

        }

        public virtual IUIAmount Amount
        {
            get
            {
                // Not cached, so each read builds a new wrapper around the current amount.
                return this.BuildUIObject<IAmount, UIAmount>(BusinessObject.Amount);
            }
        }

        public IUIAmount AllocatedAmount
        {
            get
            {
                return this.BuildUIObject<IAmount, UIAmount>(BusinessObject.AllocatedAmount);
            }
        }

        [DependsOn(nameof(Account))]
        public UICurrencyLookup CurrencyLookup
        {
            get
            {
                // Rebuilt whenever the cached id differs from ForeignCurrencyId. With no foreign
                // currency the cached id 0 never equals null, so the lookup is rebuilt on every
                // read.
                if (_currencyLookup == null
                    || _currencyLookup.Id != BusinessObject.ForeignCurrencyId)
                {
                    _currencyLookup = this.BuildLookup<UICurrencyLookup, ICurrencyLookup>(BusinessObject.ForeignCurrencyId ?? LocalCurrencyId);
                }
                return _currencyLookup;
            }
            set
            {
                // Nothing to do when clearing an already empty currency, or when setting the same
                // id as the cached lookup.
                if ((value == null && BusinessObject.ForeignCurrencyId == null)
                    || (value != null && _currencyLookup != null && value.Id == _currencyLookup.Id))
                {
                    return;
                }

                _currencyLookup = value;
                // A lookup with id 0 is handled like null and clears the currency by passing nulls
                // to SetCurrency.
                if (_currencyLookup != null && _currencyLookup.Id != LocalCurrencyId)
                {
                    ModelUtils.SetCurrency(this, _currencyLookup.Id, _currencyLookup.Code, _currencyLookup.BusinessObject.ManualExchangeRate);
                }
                else
                {
                    ModelUtils.SetCurrency(this, (int?)null, null, null);
                }
            }
        }

        /// <summary>
        /// Display rate as a formatted string.
        /// This property is used for binding only no setter is required
        /// </summary>
        [DependsOn(nameof(CurrencyExchangeRate), nameof(ForeignCurrencyCode))]
        public string DisplayRateString
        {
            get
            {
                // With no context there are no company settings to take the local currency code
                // from.
                if (Context == null)
                {
                    return string.Empty;
                }

                return ModelUtils.GetFormatedDisplayRate(this, Context.CompanySettings.LocalCurrencyFormat.CurrencyCode);
            }
        }

        /// <summary>
        /// This method is used for synchronization.
        /// </summary>
        public void ResetAccount()
        {
            // Only the account cache is cleared. AccountId and the account lookup are left as they
            // are, so the next Account read rebuilds from the current AccountId.
            _account = null;
        }
    }
}
