/*
 * Presents a tax code summary row, adding a localised type description and a formatted rate. The
 * stored short CodeType is cast to TaxCodeType for both. RateText follows the same sign rules as
 * UITaxCodeLookup but keeps up to six decimals instead of four.
 */
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.TaxCodes
{
    using Huxley.API.Entities;
    using Base;
    using Presentation.API.PresentationEntities;

    public class UITaxCodeSummary : UIObject<ITaxCodeSummary>
    {
        public UITaxCodeSummary(ITaxCodeSummary taxcode) : base(taxcode)
        {
        }

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public string Code
        {
            get { return BusinessObject.Code; }
        }

        public string Description
        {
            get { return BusinessObject.Description; }
        }

        public short CodeType
        {
            get { return BusinessObject.CodeType; }
        }

        public double Rate
        {
            get { return BusinessObject.Rate; }
        }

        public string TaxCodeTypeDescription
        {
            get {
                var taxCodeType = (TaxCodeType)CodeType;
                // Without a context, null is passed as the product profile to the localisation
                // helper.
                return this.Context != null
                    ? taxCodeType.GetLocalisedText(Context.ProductProfile)
                    : taxCodeType.GetLocalisedText(null);
            }
        }

        public string RateText
        {
            get
            {
                var taxCodeType = (TaxCodeType) CodeType;
                if (IsConsolidated)
                {
                    return Resources.Languages.TaxCode_Consolidated_ShortDescription;
                }
                else if (taxCodeType == TaxCodeType.ConsolidatedPurchaseTruncated || taxCodeType == TaxCodeType.ConsolidatedPurchaseRounded)
                {
                    // A positive consolidated purchase rate shows negated, so 10 gives -10%; zero
                    // stays 0%.
                    if (Rate > 0)
                        return string.Format("{0:0.######\\%}", (0- Rate));
                }
                // The percent sign is literal and the rate is not scaled, so 7.125 shows as
                // 7.125%.
                return string.Format("{0:0.######\\%}", Rate);
            }
        }

        public bool IsConsolidated
        {
            get { return BusinessObject.IsConsolidated; }
        }
    }
}
