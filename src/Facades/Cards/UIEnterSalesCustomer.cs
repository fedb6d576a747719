/*
 * Wraps a customer card lookup for sales entry. It fetches the customer's selling, payment and
 * terms data from the context's lookup cache by card id. When an entry is missing or carries a
 * different id, the getters refresh the four cached lookup sets, retry, and throw a UI exception
 * if the id is still absent. Derived wrappers are built on first read and kept in fields, except
 * CreditTerms, which builds a new one on every read.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Domain.LLBLGen.HelperClasses;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Decorators.Application.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Mapping.Application.Cards;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.Resources.UIExceptions;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.CreditTerms;
using VALNEVIK.Huxley.UI.Model.Facades.Currency;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using SetType = VALNEVIK.Huxley.API.Enums.SetType;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UIEnterSalesCustomer : UIObject<ICardLookup>
    {
        /// <summary>
        /// Lookup entries fetched by card id; null means not fetched yet or not found.
        /// </summary>
        ICustomersWithQuotesAndOrdersLookup _customersWithQuoteAndOrdersLookup;
        ICustomerSellingDetailsLookup _sellingDetails;
        ICustomerPaymentDetailsLookup _paymentDetailsLookup;
        ICustomerTermsLookup _terms;
        private UIPaymentDetails _paymentDetails;
        private IUIAmount _currentBalance;
        /// <summary>
        /// 0 is the currency id used when the card has no assigned foreign currency.
        /// </summary>
        private const int localCurrencyId = 0;
        private UICurrencyLookup _uiCurrencyLookup;
        UIAccountLookup _incomeAccount;

        public UIEnterSalesCustomer(ICardLookup customer)
            : base(customer)
        {

        }

        /// <summary>
        /// Returns the inherited value unchanged; it adds no behaviour.
        /// </summary>
        public new ICardLookup BusinessObject
        {
            get
            {
                return base.BusinessObject;
            }
        }

        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }

        /// <summary>
        /// All four sets are refreshed together, so a miss on any one lookup reloads the others as
        /// well.
        /// </summary>
        protected void RefreshLookups()
        {
            Context.RefreshCache(CachedSetTypes);
        }

        /// <summary>
        /// The sets reloaded by RefreshLookups. Any getter that uses the refresh-and-retry pattern
        /// needs its set listed here.
        /// </summary>
        private static readonly SetType[] CachedSetTypes = {
                                                                   SetType.TermsLookup,
                                                                   SetType.SellingDetailsLookup,
                                                                   SetType.PaymentDetailsLookup,
                                                                   SetType.CustomersWithOrdersLookup
                                                               };

        public virtual bool IsExistingSalesQuoteOrders
        {
            get
            {
                // A plain presence test that never refreshes: true only if the id is in the
                // customers-with-quotes-and-orders lookup. A miss leaves the field null, so the
                // lookup is repeated on every read.
                if (_customersWithQuoteAndOrdersLookup == null)
                {
                    Context.TryGetLookupObject(BusinessObject.Id, out _customersWithQuoteAndOrdersLookup);
                }
                return _customersWithQuoteAndOrdersLookup != null;
            }
        }

        public ICustomerSellingDetailsLookup SellingDetails
        {
            get
            {
                // The id is read once, so both fetches and the comparison use the same value.
                int id = BusinessObject.Id;
                if (_sellingDetails == null)
                {
                    Context.TryGetLookupObject(id, out _sellingDetails);
                }
                // The id check catches a stored entry that belongs to another card. Example: a
                // stored entry with Id 7 while BusinessObject.Id is 9 triggers a refresh and a
                // refetch for 9.
                if (_sellingDetails == null || _sellingDetails.Id != id)
                {
                    RefreshLookups();

                    // A missing id after the refresh is treated as an internal error, not as an
                    // empty result.
                    if (!Context.TryGetLookupObject(id, out _sellingDetails))
                    {
                        throw new HuxleyUIException(UIExceptionCode.ReferToFrameworkDeveloper);
                    }
                }
                return _sellingDetails;
            }
        }

        protected ICustomerPaymentDetailsLookup PaymentDetailsLookup
        {
            get
            {
                int id = BusinessObject.Id;
                if (_paymentDetailsLookup == null)
                {
                    Context.TryGetLookupObject(id, out _paymentDetailsLookup);
                }
                // Same refresh-and-retry rule as SellingDetails, applied to payment details.
                if (_paymentDetailsLookup == null || _paymentDetailsLookup.Id != id)
                {
                    RefreshLookups();

                    if (!Context.TryGetLookupObject(id, out _paymentDetailsLookup))
                    {
                        throw new HuxleyUIException(UIExceptionCode.ReferToFrameworkDeveloper);
                    }
                }
                return _paymentDetailsLookup;
            }
        }

        public ICustomerTermsLookup Terms
        {
            get
            {
                int id = BusinessObject.Id;
                if (_terms == null)
                {
                    // The first fetch uses TryGetLookupObjectWithRefresh, unlike the other two
                    // getters; a miss or an id mismatch still falls through to the full four-set
                    // refresh.
                    Context.TryGetLookupObjectWithRefresh(id, out _terms);
                }
                if (_terms == null || _terms.Id != id)
                {
                    RefreshLookups();

                    if (!Context.TryGetLookupObject(id, out _terms))
                    {
                        throw new HuxleyUIException(UIExceptionCode.ReferToFrameworkDeveloper);
                    }
                }
                return _terms;
            }
        }

        public string CardName
        {
            get
            {
                return FormattingUtility.GetFullCardName(BusinessObject);
            }
        }

        public UIPaymentDetails PaymentDetails
        {
            get
            {
                if (_paymentDetails == null)
                {
                    // Built from PaymentDetailsLookup, so it can throw the same exception. Once
                    // built, it is kept even if the lookup is refreshed later.
                    _paymentDetails = BuildUIObject<IPaymentDetails, UIPaymentDetails>(PaymentDetailsLookup.PaymentDetails);
                }
                return _paymentDetails;
            }
        }

        public UITerm CreditTerms
        {
            get
            {
                // No caching here: every read builds a new UITerm from Terms, which can itself
                // refresh or throw.
                return BuildUIObject<ITerm, UITerm>(Terms.Term);
            }
        }

        public IUIAmount CurrentBalance
        {
            get
            {
                if (_currentBalance == null)
                {
                    // A null business object gives a zero balance instead of throwing. Null
                    // currency and rate with a foreign value of 0 make this a local-only amount.
                    if (BusinessObject != null)
                    {
                        _currentBalance = new UISummaryAmount(Context, null, null, BusinessObject.CurrentBalance, 0);
                    }
                    else
                    {
                        _currentBalance = new UISummaryAmount(Context, null, null, 0, 0);
                    }
                }
                return _currentBalance;
            }
        }

        public int? AssignedCurrencyId
        {
            get
            {
                return BusinessObject.ForeignCurrencyId;
            }
        }

        [BusinessEntityPropertyMapping("AssignedCurrency")]
        public UICurrencyLookup AssignedCurrency
        {
            get
            {
                if (_uiCurrencyLookup == null)
                {
                    // A null id or an id of 0 falls back to the local currency lookup. Example:
                    // ForeignCurrencyId 3 builds lookup 3, while null builds lookup 0.
                    if (AssignedCurrencyId != null && AssignedCurrencyId.Value != localCurrencyId)
                    {
                        _uiCurrencyLookup = BuildLookup<UICurrencyLookup, ICurrencyLookup>(AssignedCurrencyId);
                    }
                    else
                    {
                        _uiCurrencyLookup = BuildLookup<UICurrencyLookup, ICurrencyLookup>(localCurrencyId);
                    }
                }
                return _uiCurrencyLookup;
            }
        }

        [BusinessEntityPropertyMapping("IncomeAccountId")]
        public UIAccountLookup IncomeAccount
        {
            get
            {
                if (_incomeAccount == null)
                {
                    // Reading SellingDetails may refresh the lookups or throw. With no income
                    // account id the field stays null and is checked again on the next read.
                    if (SellingDetails.IncomeAccountId != null)
                    {
                        _incomeAccount = BuildLookup<UIAccountLookup, IAccountLookup>(SellingDetails.IncomeAccountId);
                    }
                }
                return _incomeAccount;
            }
        }
    }
}
