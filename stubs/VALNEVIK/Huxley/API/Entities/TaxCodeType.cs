// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum TaxCodeType
    {
        Consolidated,
        GoodsAndServicesTax,
        GstFree,
        InputTaxed,
        PurchaseLuxuryCarTax,
        PurchaseTax,
        SalesTax,
        TaxOnSetbackAmount,
        WithholdingTax,
        ConsolidatedPurchaseRounded,
        ConsolidatedPurchaseTruncated,
        GstCollectedTaxCode,
        GstPaidTaxCode,
        InputReverseCharge,
        WithholdingTaxInclusive,
        WithholdingTaxExclusive,
        VAT,
        TaxGroup,
        Services,
        PersonalConsumption,
        NZWOLCT,
        Gst,
        GamblingTax,
        FuelTaxCreditsInclusive,
        FuelTaxCredits,
        Contributing,
        ChangeInOnTax,
        BillingTax,
        AustralianWOLCT,
    }
}
