// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;
namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICustomerSellingDetails : IBusinessObject
    {
        IABN ABN { get; }
        IMutableAmount BillingRate { get; }
        IMutableAmount CreditLimit { get; }
        ITerm CreditTerms { get; }
        int FreightTaxCodeId { get; set; }
        int? IncomeAccountId { get; set; }
        DocumentAction InvoiceDelivery { get; set; }
        InvoiceLayoutType InvoiceLayout { get; set; }
        bool IsOnHold { get; set; }
        string Memo { get; set; }
        int? PriceLevelId { get; set; }
        string PrintedForm { get; set; }
        int? SaleCommentId { get; set; }
        int? SalesPersonId { get; set; }
        int? ShippingMethodId { get; set; }
        int TaxCodeId { get; set; }
        string TaxIdNumber { get; set; }
        bool UseCustomerTaxCode { get; set; }
        double VolumeDiscountRate { get; set; }
    }
}
