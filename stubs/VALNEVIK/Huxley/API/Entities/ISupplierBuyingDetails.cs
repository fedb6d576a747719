// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;
namespace VALNEVIK.Huxley.API.Entities
{
    public interface ISupplierBuyingDetails : IBusinessObject
    {
        IABN ABN { get; }
        IMutableAmount BillingRate { get; }
        IMutableAmount CostPerHour { get; }
        IMutableAmount CreditLimit { get; }
        ITerm CreditTerms { get; }
        int? ExpenseAccountId { get; set; }
        int FreightTaxCodeId { get; set; }
        string Memo { get; set; }
        string PrintedForm { get; set; }
        int? PurchaseCommentId { get; set; }
        DocumentAction PurchaseDelivery { get; set; }
        PurchaseLayoutType PurchaseLayout { get; set; }
        int? ShippingMethodId { get; set; }
        int TaxCodeId { get; set; }
        string TaxIdNumber { get; set; }
        bool? TaxablePaymentsReporting { get; set; }
        bool UseSupplierTaxCode { get; set; }
        double VolumeDiscountRate { get; set; }
    }
}
