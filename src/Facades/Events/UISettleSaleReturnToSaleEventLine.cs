/*
 * Settle-sale-return line that is applied to a sale event. The base class's summary-backed columns
 * are fed from a sale event discount summary, fetched through the presentation service by the
 * line's SaleEventId on first use. Typed IUIObject members expose the same business object as an
 * ISettleSaleReturnToSaleEventLine.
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
    public class UISettleSaleReturnToSaleEventLine
        : UISettleSaleReturnEventLineBase,
          IUIEntity<ISettleSaleReturnToSaleEventLine>
    {
        public UISettleSaleReturnToSaleEventLine()
            : base()
        {
        }

        public UISettleSaleReturnToSaleEventLine(ISettleSaleReturnToSaleEventLine busObj)
            : base(busObj)
        {
        }

        ISettleSaleReturnToSaleEventLine IUIObject<ISettleSaleReturnToSaleEventLine>.BusinessObject => this.BusinessObject as ISettleSaleReturnToSaleEventLine;

        void IUIObject<ISettleSaleReturnToSaleEventLine>.InjectBusinessObject(ISettleSaleReturnToSaleEventLine businessObject)
        {
            this.InjectBusinessObject(businessObject);
        }

        protected override ISaleDiscountSummary SummaryItem
        {
            get
            {
                // Loaded on first access and reused afterwards. A null result leaves the field
                // empty, so the next access fetches again.
                if (this.summary == null)
                {
                    this.summary = this.PresentationService.GetSaleEventDiscountById(((ISettleSaleReturnToSaleEventLine)this.BusinessObject).SaleEventId);
                }

                return this.summary;
            }
        }

        /// <summary>
        /// Taken from the loaded summary's Id, not read directly from the business line.
        /// </summary>
        public int SaleEventId => this.SaleId;
    }
}
