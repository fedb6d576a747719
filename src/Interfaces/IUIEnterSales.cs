/*
 * Declares a sale entry combining the sales register, card address helper, financial lines, sale
 * terms and credit terms contracts. It adds its lines and a separate freight line, and freight in
 * local and foreign currency with its own tax code. It also adds an exchange rate, salesperson,
 * customer selling details, tax-inclusive switch, shipping method, comment, delivery status,
 * customer tax code, memo, default memo and cloning flag.
 */
using System.Collections.Generic;

using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.PaymentTerms;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIEnterSales : IUISalesRegister, IUICardAdressHelper, IUIBaseGetFinancialLines, IUISaleTerms, IUICreditTerms
    {
        IList<IUIEnterSalesLineBase> GetLines();

        IUIEnterSalesLineBase GetFreightLine();

        UITaxCode FreightTaxCode { get; set; }

        decimal Freight { get; set; }

        decimal FreightForeign { get; set; }

        /// <summary>
        /// Nullable, so a sale can have no exchange rate set.
        /// </summary>
        decimal? CurrencyExchangeRate { get; set; }

        UICardLookup SalesPerson { get; set; }

        ICustomerSellingDetailsLookup CustomerSellingDetails { get; }

        bool IsTaxInclusive { get; set; }

        UIShippingMethodLookup ShippingMethod { get; set; }

        string Comment { get; set; }

        UIDocumentAction DeliveryStatus { get; set; }

        UITaxCode CustomerTaxCode { get; set; }

        string Memo { get; set; }

        string DefaultMemo { get; set; }

        bool IsCloning { get; set; }
    }
}
