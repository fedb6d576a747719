// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.Notification;

namespace VALNEVIK.Huxley.API.Extensions
{
    /// <summary>
    /// Texts and lookups for business-layer values.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// The text shown for each kind of sent e-mail.
        /// </summary>
        public static readonly Dictionary<EmailResourceType, string> EmailResourceTypeDict = new Dictionary<EmailResourceType, string>
        {
            { EmailResourceType.Activity, "Activity slip" },
            { EmailResourceType.Alert, "Alert" },
            { EmailResourceType.SaleInvoice, "Sale invoice" },
            { EmailResourceType.SaleQuote, "Sale quote" },
            { EmailResourceType.SaleOrder, "Sale order" },
            { EmailResourceType.PurchaseInvoice, "Purchase invoice" },
            { EmailResourceType.PurchaseQuote, "Purchase quote" },
            { EmailResourceType.PurchaseOrder, "Purchase order" },
            { EmailResourceType.MultipleActivity, "Multiple activity slips" },
            { EmailResourceType.PaySlip, "Pay slip" },
        };

        /// <summary>
        /// The net pay of a pay-run template as its lines give it now.
        /// </summary>
        public static decimal CalculatedNetAmount(this VALNEVIK.Huxley.API.Entities.PayrollAU.IEmployeePaymentTemplate template)
        {
            return template.NetPay;
        }
    }
}
