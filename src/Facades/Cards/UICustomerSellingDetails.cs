/*
 * Presents a customer's selling details to the UI by reading and writing an
 * ICustomerSellingDetails business object. Plain values such as invoice layout, memo, hold flag
 * and discount rate pass straight through. BillingRate and CreditLimit go through IUIMutableAmount
 * wrappers that are built on each access. Each related record (price level, income account,
 * salesperson, comment, shipping method, tax codes) is exposed twice: as a UI object cached in a
 * private field and built lazily from the stored ID, and as the raw ID. Setting the UI object
 * updates both the cache and the ID, but setting the raw ID writes only the business object, so a
 * cached object is not refreshed.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.Reporting;
using VALNEVIK.Huxley.API.Services.Sales;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.API.Events;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.CreditTerms;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.Utilities.Extensions;
using VALNEVIK.Huxley.VersionIndependent.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    /// <summary>
    /// Holds no values of its own apart from the lookup caches below; every other property reads or
    /// writes the one BusinessObject supplied to the constructor.
    /// </summary>
    public class UICustomerSellingDetails : UIEntity<ICustomerSellingDetails>
    {
        /// <summary>
        /// Cache for PriceLevel, filled on the first get and replaced only by the PriceLevel
        /// setter, never by PriceLevelId.
        /// </summary>
        private UIPriceLevel _priceLevel;
        
        /// <summary>
        /// Cache for IncomeAccount; stays null while the business object has no income account ID.
        /// </summary>
        private UIAccountLookup _incomeAccount;

        /// <summary>
        /// Cache for SalesPerson; stays null while SalesPersonId has no value.
        /// </summary>
        private UICardLookup _salesPerson;
        
        /// <summary>
        /// Cache for SaleComment, built on the first get whatever the stored ID is.
        /// </summary>
        private UICommentLookup _saleComment;
        
        /// <summary>
        /// Cache for ShippingMethod, built on the first get whatever the stored ID is.
        /// </summary>
        private UIShippingMethodLookup _shippingMethod;
        
        /// <summary>
        /// Cache for TaxCode; only the TaxCode setter replaces it.
        /// </summary>
        private UITaxCode _taxCode;

        /// <summary>
        /// Cache for FrieghtTaxCode; only the FrieghtTaxCode setter replaces it.
        /// </summary>
        private UITaxCode _freightTaxCode;

        public UICustomerSellingDetails(ICustomerSellingDetails customerSellingDetails) : base(customerSellingDetails)
        {
        }

        #region Public Properties

        #region Invoice
        public InvoiceLayoutType InvoiceLayout
        {
            get
            {
                return BusinessObject.InvoiceLayout;
            }

            set
            {
                BusinessObject.InvoiceLayout = value;
            }
        }

        public string PrintedForm
        {
            get
            {
                return BusinessObject.PrintedForm;
            }
            set
            {
                BusinessObject.PrintedForm = value;
            }
        }

        public UIDocumentAction InvoiceDelivery
        {
            get
            {
                // Converts the business enum to the UI enum here, and the setter converts back
                // through UIDocumentActionMethods, so the business object only ever holds its own
                // type.
                return UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.InvoiceDelivery);
            }
            set
            {
                BusinessObject.InvoiceDelivery = UIDocumentActionMethods.ConvertUIDocumentActionToDocumentAction(value);
            }
        }

        public string Memo
        {
            get
            {
                return BusinessObject.Memo;
            }
            set
            {
                BusinessObject.Memo = value;
            }
        }

        #endregion

        public IUIMutableAmount BillingRateMutable
        {
            get
            {
                // BuildUIObject is called on every read rather than being cached, so each
                // BillingRate get or set goes through a wrapper over BusinessObject.BillingRate.
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.BillingRate);
            }
        }

        /// <summary>
        /// The attribute names BillingRateMutable as the property this decimal maps to; the value
        /// itself is read from and written to that wrapper's Value.
        /// </summary>
        [MultiCurrencyAmountMapping("BillingRateMutable")]
        public decimal BillingRate
        {
            get
            {
                return this.BillingRateMutable.Value;
            }
            set
            {
                this.BillingRateMutable.Value = value;
            }
        }

        /// <summary>
        /// The attribute gives the business entity's spelling, TaxIdNumber, which differs in case
        /// from this property's name.
        /// </summary>
        [BusinessEntityPropertyMapping("TaxIdNumber")]
        public string TaxIDNumber
        {
            get
            {
                return this.BusinessObject.TaxIdNumber;
            }
            set
            {
                this.BusinessObject.TaxIdNumber = value;
            }
        }

        public bool UseCustomerTaxCode
        {
            get
            {
                return this.BusinessObject.UseCustomerTaxCode;
            }
            set
            {
                this.BusinessObject.UseCustomerTaxCode = value;
            }
        }

        public IUIMutableAmount CreditLimitMutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.CreditLimit);
            }
        }

        /// <summary>
        /// Same pattern as BillingRate: the value lives in CreditLimitMutable's Value, and the
        /// attribute names that wrapper.
        /// </summary>
        [MultiCurrencyAmountMapping("CreditLimitMutable")]
        public decimal CreditLimit
        {
            get
            {
                return this.CreditLimitMutable.Value;
            }
            set
            {
                this.CreditLimitMutable.Value = value;
            }
        }


        public bool IsOnHold
        {
            get
            {
                return this.BusinessObject.IsOnHold;
            }
            set
            {
                this.BusinessObject.IsOnHold = value;
            }
        }


        public double VolumeDiscountRate
        {
            get
            {
                return BusinessObject.VolumeDiscountRate;
            }
            set
            {
                BusinessObject.VolumeDiscountRate = value;
            }
        }

        public UIABN ABN
        {
            get
            {
                // Read-only, and rebuilt from BusinessObject.ABN on each get.
                return BuildUIObject<IABN, UIABN>(BusinessObject.ABN);
            }
        }

        public UITerm CreditTerms
        {
            get
            {
                // Read-only, and rebuilt from BusinessObject.CreditTerms on each get.
                return BuildUIObject<ITerm, UITerm>(BusinessObject.CreditTerms);
            }
        }

        #region Lookup Objects
        #region PriceLevel

        [BusinessEntityPropertyMapping("PriceLevelId")]
        public UIPriceLevel PriceLevel
        {
            get
            {
                // Built once; later gets return the same object even if PriceLevelId has since
                // changed the stored ID.
                if (this._priceLevel == null)
                {
                    // Resolves through IIntPriceLevelService from the nullable PriceLevelId, which
                    // is passed even when it is null.
                    this._priceLevel = this.BuildUIObject<
                                IIntPriceLevelService,
                            IPriceLevel,
                            UIPriceLevel>(BusinessObject.PriceLevelId);
                }

                return this._priceLevel;
            }
            set
            {
                this._priceLevel = value;

                // A non-null value stores its Id, and null clears the stored ID to null.
                if (value != null)
                {
                    this.BusinessObject.PriceLevelId = value.Id;
                }
                else
                {
                    this.BusinessObject.PriceLevelId = null;
                }
            }
        }

        /// <summary>
        /// Maps the nullable business ID onto a non-nullable int, with int.MinValue as the marker
        /// for no price level.
        /// </summary>
        public int PriceLevelId
        {
            get
            {
                int? result = BusinessObject.PriceLevelId;

                // For example, a null PriceLevelId reads as -2147483648, and a stored 3 reads as
                // 3.
                return result.HasValue ? result.Value : int.MinValue;
            }
            set
            {
                // Writing int.MinValue stores null, the reverse of the getter, so a
                // read-then-write round trip keeps an unset price level unset.
                if (value == int.MinValue)
                {
                    BusinessObject.PriceLevelId = null;
                }
                else
                {
                    BusinessObject.PriceLevelId = value;
                }
            }
        }
        #endregion

        #region IncomeAccount

        [BusinessEntityPropertyMapping("IncomeAccountId")]
        public UIAccountLookup IncomeAccount
        {
            get
            {
                if (this._incomeAccount == null)
                {
                    // Builds only when an ID exists. With no ID the getter returns null, and
                    // because the cache stays null it checks again on every later get.
                    if (BusinessObject.IncomeAccountId != null)
                    {
                        this._incomeAccount = this.BuildLookup<UIAccountLookup, IAccountLookup>(BusinessObject.IncomeAccountId);
                    }
                }

                return this._incomeAccount;
            }

            set
            {
                this._incomeAccount = value;

                if (value != null)
                {
                    this.BusinessObject.IncomeAccountId = value.Id;
                }
                else
                {
                    this.BusinessObject.IncomeAccountId = null;
                }
            }
        }

        /// <summary>
        /// Writes straight to the business object without touching _incomeAccount, so IncomeAccount
        /// can keep returning the account built earlier.
        /// </summary>
        public int? IncomeAccountId
        {
            get
            {
                return BusinessObject.IncomeAccountId;
            }

            set
            {
                BusinessObject.IncomeAccountId = value;
            }
        }
        #endregion

        #region SalesPerson

        [BusinessEntityPropertyMapping("SalesPersonId")]
        public UICardLookup SalesPerson
        {
            get
            {
                if (this._salesPerson == null)
                {
                    // Same guard as IncomeAccount, written with HasValue.
                    if (BusinessObject.SalesPersonId.HasValue)
                        this._salesPerson = this.BuildLookup<UICardLookup, ICardLookup>(BusinessObject.SalesPersonId);
                }

                return this._salesPerson;
            }

            set
            {
                this._salesPerson = value;

                if (value != null)
                {
                    this.BusinessObject.SalesPersonId = value.Id;
                }
                else
                {
                    this.BusinessObject.SalesPersonId = null;
                }
            }
        }

        public int? SalesPersonId
        {
            get
            {
                // Like IncomeAccountId, this leaves _salesPerson as it is.
                return BusinessObject.SalesPersonId;
            }
            set
            {
                BusinessObject.SalesPersonId = value;
            }
        }
        #endregion

        #region SaleComment

        [BusinessEntityPropertyMapping("SaleCommentId")]
        public UICommentLookup SaleComment
        {
            get
            {
                if (this._saleComment == null)
                {
                    // Unlike IncomeAccount and SalesPerson, there is no ID guard here, so
                    // BuildLookup receives SaleCommentId even when it is null.
                    this._saleComment = this.BuildLookup<UICommentLookup, ICommentLookup>(BusinessObject.SaleCommentId);
                }

                return this._saleComment;
            }

            set
            {
                this._saleComment = value;

                if (value != null)
                {
                    this.BusinessObject.SaleCommentId = value.Id;
                }
                else
                {
                    this.BusinessObject.SaleCommentId = null;
                }
            }
        }

        public int? SaleCommentId
        {
            get
            {
                // Does not reset _saleComment when the ID is written.
                return BusinessObject.SaleCommentId;
            }
            set
            {
                this.BusinessObject.SaleCommentId = value;
            }
        }
        #endregion

        #region ShippingMethod

        [BusinessEntityPropertyMapping("ShippingMethodId")]
        public UIShippingMethodLookup ShippingMethod
        {
            get
            {
                if (this._shippingMethod == null)
                {
                    // No ID guard, as with SaleComment: a null ShippingMethodId is passed to
                    // BuildLookup.
                    this._shippingMethod = this.BuildLookup<UIShippingMethodLookup, IShippingMethodLookup>(BusinessObject.ShippingMethodId);
                }

                return this._shippingMethod;
            }

            set
            {
                this._shippingMethod = value;

                if (value != null)
                {
                    this.BusinessObject.ShippingMethodId = value.Id;
                }
                else
                {
                    this.BusinessObject.ShippingMethodId = null;
                }
            }
        }

        public int? ShippingMethodId
        {
            get
            {
                // Does not reset _shippingMethod when the ID is written.
                return BusinessObject.ShippingMethodId;
            }
            set
            {
                BusinessObject.ShippingMethodId = value;
            }
        }
        #endregion

        #region TaxCode
        [BusinessEntityPropertyMapping("TaxCodeId")]
        public UITaxCode TaxCode
        {
            get
            {
                if (this._taxCode == null)
                {
                    // TaxCodeId is a non-nullable int, so the lookup always receives a number,
                    // which is 0 after the code has been cleared through this setter.
                    this._taxCode = this.BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(this.BusinessObject.TaxCodeId);
                }

                return this._taxCode;
            }
            set
            {
                this._taxCode = value;

                if (value != null)
                {
                    this.BusinessObject.TaxCodeId = value.Id;
                }
                else
                {
                    // TaxCodeId cannot hold null, so clearing stores 0 instead.
                    this.BusinessObject.TaxCodeId = 0;
                }
            }
        }

        public int TaxCodeId
        {
            get
            {
                // Raw access that leaves _taxCode in place.
                return BusinessObject.TaxCodeId;
            }
            set
            {
                BusinessObject.TaxCodeId = value;
            }
        }
        #endregion
        #region FreightTaxCode
        /// <summary>
        /// The property is spelt FrieghtTaxCode, while the attribute maps it to the business
        /// entity's FreightTaxCodeId.
        /// </summary>
        [BusinessEntityPropertyMapping("FreightTaxCodeId")]
        public UITaxCode FrieghtTaxCode
        {
            get
            {
                if (this._freightTaxCode == null)
                {
                    this._freightTaxCode = this.BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(this.BusinessObject.FreightTaxCodeId);
                }

                return this._freightTaxCode;
            }
            set
            {
                this._freightTaxCode = value;

                if (value != null)
                {
                    this.BusinessObject.FreightTaxCodeId = value.Id;
                }
                else
                {
                    // Same 0-for-none rule as TaxCode.
                    this.BusinessObject.FreightTaxCodeId = 0;
                }
            }
        }

        public int FreightTaxCodeId
        {
            get
            {
                // Raw access that leaves _freightTaxCode in place.
                return BusinessObject.FreightTaxCodeId;
            }
            set
            {
                BusinessObject.FreightTaxCodeId = value;
            }
        }
        #endregion

        #endregion Lookup Objects
        #endregion
    }
}
