/*
 * Settle-sale-return line that is applied to a sale order. Its summary comes from the presentation
 * service by SaleOrderId on first use, and it feeds the columns the base class exposes. Typed
 * IUIObject members give access to the same business object as an
 * ISettleSaleReturnToSaleOrderLine.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.Presentation.API;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using UI.API.Base;
    using UI.Model.Facades.Base;
    using UI.Model.Facades.Sales;
    public class UISettleSaleReturnToSaleOrderLine :
        UISettleSaleReturnEventLineBase,
        IUIEntity<ISettleSaleReturnToSaleOrderLine>
    {
        /// <summary>
        /// The only constructor, so an instance always starts with its business line.
        /// </summary>
        public UISettleSaleReturnToSaleOrderLine(ISettleSaleReturnToSaleOrderLine busObj)
            : base(busObj)
        {
        }

        ISettleSaleReturnToSaleOrderLine IUIObject<ISettleSaleReturnToSaleOrderLine>.BusinessObject => this.BusinessObject as ISettleSaleReturnToSaleOrderLine;

        void IUIObject<ISettleSaleReturnToSaleOrderLine>.InjectBusinessObject(ISettleSaleReturnToSaleOrderLine businessObject)
        {
            this.InjectBusinessObject(businessObject);
        }

        protected override ISaleDiscountSummary SummaryItem
        {
            get
            {
                if (this.summary == null)
                {
                    // Fetched once and cached in the shared summary field. A null result is
                    // fetched again on the next read.
                    this.summary = this.PresentationService.GetSaleOrderDiscountById(((ISettleSaleReturnToSaleOrderLine)this.BusinessObject).SaleOrderId);
                }

                return this.summary;
            }
        }

        /// <summary>
        /// Comes from the loaded summary's Id.
        /// </summary>
        public int SaleOrderId => this.SaleId;
    }
}
