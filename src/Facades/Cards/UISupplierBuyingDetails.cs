/*
 * Wraps a supplier's buying defaults for the UI: purchase layout and form, delivery action, memo,
 * money amounts, tax ids and codes, credit settings, and the default expense account, comment and
 * shipping method. Plain values pass straight through to the business object. Money amounts are
 * read and written through mutable amount wrappers built on each access. Each linked record is
 * offered two ways. An id property reads and writes the stored id. An object property loads the
 * record from that id on first read, caches it, and on set stores both the object and its id.
 */
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.CreditTerms;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UISupplierBuyingDetails : UIEntity<ISupplierBuyingDetails>
    {
        /// <summary>
        /// Caches for the linked-object properties of matching names; null means not loaded yet, so
        /// a lookup that yields null is retried on the next read.
        /// </summary>
        private UIAccount expenseAccount;
        private UICommentLookup purchaseComment;
        private UIShippingMethodLookup shippingMethod;
        private UITaxCode taxCode;
        private UITaxCode freightTaxCode;

        public UISupplierBuyingDetails(ISupplierBuyingDetails supplierBuyingDetails)
            : base(supplierBuyingDetails)
        {}

        public PurchaseLayoutType PurchaseLayout
        {
            get { return BusinessObject.PurchaseLayout; }
            set { BusinessObject.PurchaseLayout = value; }
        }

        public string PrintedForm
        {
            get { return BusinessObject.PrintedForm; }
            set { BusinessObject.PrintedForm = value; }
        }

        public UIDocumentAction PurchaseDelivery
        {
            // Converts between the business document action and the UI enum in both directions
            // through UIDocumentActionMethods, so this property exposes only the UI enum.
            get { return UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.PurchaseDelivery); }
            set { BusinessObject.PurchaseDelivery = UIDocumentActionMethods.ConvertUIDocumentActionToDocumentAction(value); }
        }

        public string Memo
        {
            get { return BusinessObject.Memo; }
            set { BusinessObject.Memo = value; }
        }

        public IUIMutableAmount BillingRateMutable
        {
            // A new wrapper is built around BusinessObject.BillingRate on every read; nothing here
            // caches it.
            get { return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.BillingRate); }
        }

        /// <summary>
        /// The attribute names BillingRateMutable as the wrapper behind this decimal; reads and
        /// writes go through that wrapper's Value, so each access builds a fresh wrapper first.
        /// </summary>
        [MultiCurrencyAmountMapping("BillingRateMutable")]
        public decimal BillingRate
        {
            get { return BillingRateMutable.Value; }
            set { BillingRateMutable.Value = value; }
        }

        public IUIMutableAmount CostPerHourMutable
        {
            get { return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.CostPerHour); }
        }

        /// <summary>
        /// Same pattern as BillingRate, but also mapped to the business property CostPerHour.
        /// </summary>
        [MultiCurrencyAmountMapping("CostPerHourMutable")]
        [BusinessEntityPropertyMapping("CostPerHour")]
        public decimal CostPerHour
        {
            get { return CostPerHourMutable.Value; }
            set { CostPerHourMutable.Value = value; }
        }

        [BusinessEntityPropertyMapping("ABN")]
        public UIABN ABN
        {
            // Has no setter; each read builds a new UIABN over BusinessObject.ABN.
            get { return BuildUIObject<IABN, UIABN>(BusinessObject.ABN); }
        }

        public string TaxIdNumber
        {
            get { return BusinessObject.TaxIdNumber; }
            set { BusinessObject.TaxIdNumber = value; }
        }

        public bool UseSupplierTaxCode
        {
            get { return BusinessObject.UseSupplierTaxCode; }
            set { BusinessObject.UseSupplierTaxCode = value; }
        }

        public IUIMutableAmount CreditLimitMutable
        {
            get { return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.CreditLimit); }
        }

        /// <summary>
        /// Like BillingRate, the limit goes through CreditLimitMutable, whose wrapper is rebuilt on
        /// each access.
        /// </summary>
        [MultiCurrencyAmountMapping("CreditLimitMutable")]
        public decimal CreditLimit
        {
            get { return CreditLimitMutable.Value; }
            set { CreditLimitMutable.Value = value; }
        }

        /// <summary>
        /// The volume discount (%).
        /// The % volume discount to use as default payment terms, if any, from this card.
        /// Entered as a rate (eg. 2.125) not a decimal (eg. 0.02125).
        /// </summary>
        public double VolumeDiscountRate
        {
            get { return BusinessObject.VolumeDiscountRate; }
            set { BusinessObject.VolumeDiscountRate = value; }
        }

        public UITerm CreditTerms
        {
            // Built on every read from BusinessObject.CreditTerms with no cache, unlike the linked
            // objects below.
            get { return BuildUIObject<ITerm, UITerm>(BusinessObject.CreditTerms); }
        }
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "As per ScaffoldHelper")]
        [BusinessEntityPropertyMapping("ExpenseAccountId")]
        public UIAccount ExpenseAccount
        {
            get
            {
                // Loaded through the account service type from ExpenseAccountId the first time,
                // then served from expenseAccount.
                if (expenseAccount == null)
                {
                    expenseAccount = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.ExpenseAccountId);
                }

                return expenseAccount;

            }
            set
            {
                // The cache takes the new object before the id is written, so the next get returns
                // this instance without a reload; a null value clears both the cache and the id.
                expenseAccount = value;

                if (value != null)
                {
                    BusinessObject.ExpenseAccountId = value.Id;
                }
                else
                {
                    BusinessObject.ExpenseAccountId = null;
                }
            }
        }

        public int? ExpenseAccountId
        {
            get { return BusinessObject.ExpenseAccountId; }
            set { BusinessObject.ExpenseAccountId = value; }
        }

        [BusinessEntityPropertyMapping("PurchaseCommentId")]
        public UICommentLookup PurchaseComment
        {
            get
            {
                if (purchaseComment == null)
                {
                    // Comment lookups are built with BuildLookup rather than through a service
                    // type, from the nullable PurchaseCommentId.
                    purchaseComment = BuildLookup<UICommentLookup, ICommentLookup>(BusinessObject.PurchaseCommentId);
                }

                return purchaseComment;

            }
            set
            {
                // Same set pattern as ExpenseAccount: setting a comment with Id 12 caches it and
                // stores 12, and setting null stores a null id.
                purchaseComment = value;

                if (value != null)
                {
                    BusinessObject.PurchaseCommentId = value.Id;
                }
                else
                {
                    BusinessObject.PurchaseCommentId = null;
                }
            }
        }

        public int? PurchaseCommentId
        {
            get { return BusinessObject.PurchaseCommentId; }
            set { BusinessObject.PurchaseCommentId = value; }
        }

        [BusinessEntityPropertyMapping("ShippingMethodId")]
        public UIShippingMethodLookup ShippingMethod
        {
            get
            {
                if (shippingMethod == null)
                {
                    // Built as a lookup from ShippingMethodId, like PurchaseComment.
                    shippingMethod = BuildLookup<UIShippingMethodLookup, IShippingMethodLookup>(BusinessObject.ShippingMethodId);
                }

                return shippingMethod;

            }
            set
            {
                shippingMethod = value;

                if (value != null)
                {
                    BusinessObject.ShippingMethodId = value.Id;
                }
                else
                {
                    BusinessObject.ShippingMethodId = null;
                }
            }
        }

        public int? ShippingMethodId
        {
            get { return BusinessObject.ShippingMethodId; }
            set { BusinessObject.ShippingMethodId = value; }
        }

        [BusinessEntityPropertyMapping("TaxCodeId")]
        public UITaxCode TaxCode
        {
            get
            {
                if (taxCode == null)
                {
                    // Tax codes are loaded through the tax code service type; TaxCodeId is a
                    // non-nullable int, so it is passed as is.
                    taxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(BusinessObject.TaxCodeId);
                }

                return taxCode;

            }
            set
            {
                taxCode = value;

                if (value != null)
                {
                    BusinessObject.TaxCodeId = value.Id;
                }
                else
                {
                    // TaxCodeId cannot be null, so clearing the tax code stores 0 rather than
                    // null, and with the cache also null the next read builds from id 0.
                    BusinessObject.TaxCodeId = 0;
                }
            }
        }

        public int TaxCodeId
        {
            get { return BusinessObject.TaxCodeId; }
            set { BusinessObject.TaxCodeId = value; }
        }

        [BusinessEntityPropertyMapping("FreightTaxCodeId")]
        public UITaxCode FreightTaxCode
        {
            get
            {
                if (freightTaxCode == null)
                {
                    // The freight tax code uses the same service type as TaxCode but its own id
                    // and cache, so the two codes can differ.
                    freightTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(BusinessObject.FreightTaxCodeId);
                }

                return freightTaxCode;

            }
            set
            {
                freightTaxCode = value;

                if (value != null)
                {
                    BusinessObject.FreightTaxCodeId = value.Id;
                }
                else
                {
                    // As with TaxCode, null is stored as 0 because FreightTaxCodeId is an int.
                    BusinessObject.FreightTaxCodeId = 0;
                }
            }
        }

        public int FreightTaxCodeId
        {
            get { return BusinessObject.FreightTaxCodeId; }
            set { BusinessObject.FreightTaxCodeId = value; }
        }

        public bool? TaxablePaymentsReporting
        {
            // Nullable bool passed straight through, so the value can also be unset as well as
            // true or false.
            get { return BusinessObject.TaxablePaymentsReporting; }
            set { BusinessObject.TaxablePaymentsReporting = value; }
        }
    }
}
