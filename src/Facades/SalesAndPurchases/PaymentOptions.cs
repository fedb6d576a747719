/*
 * Declares two internal interfaces, since neither has an access modifier. One records a
 * split-payments event with an optional part-payment option index, its content and free text. The
 * other holds an optional online payment method and optional surcharge and BPAY switches, all
 * nullable so they can stay unset.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{   
    interface ISplitPaymentsOptions
    {
        VALNEVIK.Huxley.API.Enums.SplitPaymentsFakeDoorTestingEventType EventType { get; set; }
        int? PartPaymentOptionIndex { get; set; }
        string PartPaymentOptionContent { get; set; }
        string FreeText { get; set; }
    }

    interface IPaymentOptions
    {
        int? OnlinePaymentMethod { get; set; }
        bool? CanApplySurcharge { get; set; }
        bool? CanApplyBPay { get; set; }
    }
}
