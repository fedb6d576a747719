/*
 * Presents an ITaxCode to the UI. Scalar properties pass straight through to the business object.
 * The linked card and the collected and paid accounts are offered both as raw ids and as lookup
 * objects, which are built lazily from the ids and cached; setting a lookup writes its id back.
 * After a whole-object or CodeType validation succeeds, OnValidationSuccess clears whichever
 * accounts, card, children and threshold the chosen type does not use. RateText formats the rate
 * for display, and UITaxCodeList is the matching list facade.
 */
using System;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Decorators.Diagnostics;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VALNEVIK.Huxley.UI.Model.Facades.TaxCodes
{
    public class UITaxCode : UIEntity<ITaxCode>
    {
        #region Constructors

        public UITaxCode(ITaxCode taxCode)
            : base(taxCode)
        {
        }

        #endregion

        #region Properties

        [BusinessEntityPropertyMapping("Code")]
        public string Code
        {
            get { return BusinessObject.Code; }
            // Trim is called on the value, so null must not be assigned; " GST " is stored as
            // "GST".
            set 
            {
                // Strip whitespace
                BusinessObject.Code = value.Trim();
            }
        }

        [BusinessEntityPropertyMapping("Description")]
        public string Description
        {
            get { return BusinessObject.Description; }
            set { BusinessObject.Description = value; }
        }

        [BusinessEntityPropertyMapping("CodeType")]
        public TaxCodeType CodeType
        {
            get { return BusinessObject.CodeType; }
            set { BusinessObject.CodeType = value; }
        }

        [BusinessEntityPropertyMapping("LinkedCardId")]
        public int? LinkedCardId
        {
            get { return BusinessObject.LinkedCardId; }
            set { BusinessObject.LinkedCardId = value; }
        }

        [BusinessEntityPropertyMapping("CollectedAccountId")]
        public int? CollectedAccountId
        {
            get { return BusinessObject.CollectedAccountId; }
            set { BusinessObject.CollectedAccountId = value; }
        }

        [BusinessEntityPropertyMapping("PaidAccountId")]
        public int? PaidAccountId
        {
            get { return BusinessObject.PaidAccountId; }
            set { BusinessObject.PaidAccountId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Acts only when the whole object was validated (empty name) or CodeType was. SalesTax
        /// drops the collected account; the purchase types drop the paid account; Consolidated and
        /// GST drop both accounts and the linked card. Then every type except Consolidated clears
        /// the children, and every type except PurchaseLuxuryCarTax resets Threshold to 0. For
        /// example, switching to SalesTax clears the collected account and the children and sets
        /// Threshold to 0.
        /// </summary>
        protected override void OnValidationSuccess(string propertyName)
        {
            if (propertyName == string.Empty || propertyName == "CodeType")
            {
                switch (BusinessObject.CodeType)
                {
                    // Sales Tax
                    case TaxCodeType.SalesTax:
                        // Reading the lookup property for the null check may build the lookup from
                        // the stored id first; assigning null through the setter also clears the
                        // stored id.
                        if (CollectedAccount != null)
                        {
                            CollectedAccount = null;
                        }
                        break;

                    // Purchase Tax or Purchase luxury car Tax
                    case TaxCodeType.PurchaseTax:
                    case TaxCodeType.PurchaseLuxuryCarTax:
                        if (PaidAccount != null)
                        {
                            PaidAccount = null;
                        }
                        break;

                    // Consolidated or GST
                    case TaxCodeType.Consolidated:
                    case TaxCodeType.GoodsAndServicesTax:
                        
                        if (PaidAccount != null)
                        {
                            PaidAccount = null;
                        }

                        if (CollectedAccount != null)
                        {
                            CollectedAccount = null;
                        }

                        if (LinkedCard != null)
                        {
                            LinkedCard = null;
                        }

                        break;


                    default:
                        break;
                }

                // If the code type is not 'Consolidated'
                // reset the tax code children collection.
                if (CodeType != TaxCodeType.Consolidated)
                {
                    Children.Clear();
                }

                if (CodeType != TaxCodeType.PurchaseLuxuryCarTax)
                {
                    Threshold = 0.0M;
                }
            }
        }

        #endregion

        #region UI Mapped Properties

        /// <summary>
        /// Uses the context's product profile for the text when a context is set, and the
        /// parameterless overload otherwise.
        /// </summary>
        public string TaxCodeTypeDescription
        {
            get
            {
                if (Context != null)
                {
                    return CodeType.GetLocalisedText(Context.ProductProfile);
                }

                return CodeType.GetLocalisedText();
            }
        }

        [BusinessEntityPropertyMapping("Rate")]
        public double Rate
        {
            get { return BusinessObject.Rate; }
            set { BusinessObject.Rate = value; }
        }

        /// <summary>
        /// Built only when no lookup is cached and LinkedCardId has a value. The LinkedCardId int
        /// property writes the id without touching _linkedCard; only this setter replaces the
        /// cache.
        /// </summary>
        [BusinessEntityPropertyMapping("LinkedCardId")]
        public UICardLookup LinkedCard
        {
            get
            {
                if (_linkedCard == null)
                {
                    if (BusinessObject.LinkedCardId.HasValue)
                    {
                        _linkedCard = BuildLookup<UICardLookup, Presentation.API.PresentationEntities.ICardLookup>(BusinessObject.LinkedCardId);
                    }

                }
                return _linkedCard;
            }
            set
            {
                // The cache and the id are updated together: a lookup stores its Id, and null
                // clears the id.
                _linkedCard = value;

                if (value != null)
                {
                    BusinessObject.LinkedCardId = value.Id;
                }
                else
                {
                    BusinessObject.LinkedCardId = null;
                }
            }
        }

        [BusinessEntityPropertyMapping("IncludeInGstReturn")]
        public bool IncludeInGstReturn
        {
            get { return BusinessObject.IncludeInGstReturn; }
            set { BusinessObject.IncludeInGstReturn = value; }
        }

        [BusinessEntityPropertyMapping("Threshold")]
        public decimal Threshold
        {
            get { return BusinessObject.Threshold; }
            set { BusinessObject.Threshold = value; }
        }

        [BusinessEntityPropertyMapping("CollectedAccountId")]
        public UIAccountLookup CollectedAccount
        {
            get
            {
                if (_collectedAccount == null)
                {
                    if (BusinessObject.CollectedAccountId.HasValue)
                    {
                        _collectedAccount = BuildLookup<UIAccountLookup, Presentation.API.PresentationEntities.IAccountLookup>(BusinessObject.CollectedAccountId);
                    }

                }
                return _collectedAccount;
            }
            set
            {
                _collectedAccount = value;

                if (value != null)
                {
                    BusinessObject.CollectedAccountId = value.Id;
                }
                else
                {
                    BusinessObject.CollectedAccountId = null;
                }
            }
        }

        [BusinessEntityPropertyMapping("PaidAccountId")]
        public UIAccountLookup PaidAccount
        {
            get
            {
                if (_paidAccount == null)
                {
                    if (BusinessObject.PaidAccountId.HasValue)
                    {
                        _paidAccount = BuildLookup<UIAccountLookup, Presentation.API.PresentationEntities.IAccountLookup>(BusinessObject.PaidAccountId);
                    }

                }
                return _paidAccount;
            }
            set
            {
                _paidAccount = value;

                if (value != null)
                {
                    BusinessObject.PaidAccountId = value.Id;
                }
                else
                {
                    BusinessObject.PaidAccountId = null;
                }
            }
        }

        /// <summary>
        /// Null when the business object has no children. Otherwise the wrapper is created once,
        /// given the context before its data, and then reused.
        /// </summary>
        public UIConsolidatedTaxCodeList Children
        {
            get 
            {
                if (BusinessObject.Children != null)
                {
                    if (_UIConsolidatedTaxCodeList == null)
                    {
                        _UIConsolidatedTaxCodeList = new UIConsolidatedTaxCodeList();
                        _UIConsolidatedTaxCodeList.SetContext(Context);
                        _UIConsolidatedTaxCodeList.SetDataList(BusinessObject.Children);
                    }

                    return _UIConsolidatedTaxCodeList;
                }
                return null;
            }
        }

        public bool IsSystem
        {
            get { return BusinessObject.IsSystem; }
        }

        public bool IsConsolidated
        {
            get { return (BusinessObject.CodeType == TaxCodeType.Consolidated); }
        }

        #endregion

        /// <summary>
        /// Consolidated codes show a short text instead of a number. In the format, the escaped
        /// percent sign is a literal, so the rate is not multiplied by 100, and up to six decimals
        /// are kept: 10 gives "10%", 12.5 gives "12.5%", and a withholding rate of 12.5 gives
        /// "-12.5%".
        /// </summary>
        public string RateText
        {
            get
            {
                #region Consolidated

                if (IsConsolidated)
                {
                    return Languages.TaxCode_Consolidated_ShortDescription;
                }

                #endregion

                #region All Other

                // these rates are shown as negative; a zero rate is left as is
                // since -0 does not display correctly
                if (CodeType == TaxCodeType.WithholdingTax || CodeType == TaxCodeType.TaxOnSetbackAmount)
                {
                    if (Rate > 0)
                    {
                        return string.Format("{0:0.######\\%}", -Rate);
                    }
                }

                return string.Format("{0:0.######\\%}", Rate);
                #endregion
            }
        }

        public bool HasAppliedDefaults { get; set; }

        /// <summary>
        /// Caches for Children and the three lookups. Each is filled on first read or through its
        /// setter.
        /// </summary>
        private UIConsolidatedTaxCodeList _UIConsolidatedTaxCodeList;

        private UICardLookup _linkedCard;
        private UIAccountLookup _collectedAccount;
        private UIAccountLookup _paidAccount;
    }

    /// <summary>
    /// List facade pairing UITaxCode items with ITaxCode entities; the second constructor hands the
    /// given entities to the base list.
    /// </summary>
    public class UITaxCodeList : UIEntityList<UITaxCode, ITaxCode>
    {
        public UITaxCodeList()
        {
        }

        public UITaxCodeList(IEnumerable<ITaxCode> taxCodeList)
            : base(taxCodeList)
        {
        }
    }
}
