// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Base of the stand-in services of a sale, sale order or sale quote: also new time billing
    /// lines, and the tax on a line worked out on the base price the item names.
    /// </summary>
    public abstract class StandInSaleDocumentService<TSale, TItemLine, TLine, TMiscellaneousLine, TProfessionalLine, TTimeBillingLine, TFreightLine>
        : StandInDocumentService<TSale, TItemLine, TLine, TMiscellaneousLine, TProfessionalLine, TFreightLine>
        where TSale : class
        where TItemLine : class
        where TLine : class
        where TMiscellaneousLine : class
        where TProfessionalLine : class
        where TTimeBillingLine : class
        where TFreightLine : class
    {
        protected StandInSaleDocumentService(StandInCompanyFile companyFile, SetType setType) : base(companyFile, setType, true)
        {
        }

        public TTimeBillingLine GetNewTimeBillingLine() => PurchaseEvents.NewLine<TTimeBillingLine>();

        /// <summary>
        /// The line's tax worked out on the base price the item names instead of its amount.
        /// </summary>
        public TSale SetTaxBasePrice(TSale sale, int lineIndex, ITaxCode taxCode, decimal taxBasePrice)
        {
            BankingTax.SetTaxOnBasePrice(Line(sale, lineIndex), taxCode, true, taxBasePrice, Date(sale));
            return sale;
        }
    }
}
