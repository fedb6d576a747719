/*
 * Wraps saved receive-payment lines as UI facades, one kind applied to a sale event and one to a
 * sale order. The applied amount is read from the business line, and the other values come from a
 * sale discount summary. The base class exposes the shared properties through the virtual
 * SummaryItem. Each derived class overrides SummaryItem to find its summary lazily: first in the
 * receive-payment context's container, keyed by the line's sale event or sale order id, then
 * through the presentation sales service. The summary it finds is cached in the shared summary
 * field, so later reads reuse it.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;
using VALNEVIK.Huxley.API.Entities.Lines;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// Base for both stored line kinds: the Amount-based properties come from the business line,
    /// and the sale details come from SummaryItem.
    /// </summary>
    public class UIReceivePaymentEventLineBase: UIEntity<IReceivePaymentEventLineBase>, IUIReceivePaymentEventLine
    {
        public IUIMutableAmount AppliedAmountMutable
        {
            // Each read builds the mutable amount facade over BusinessObject.Amount through
            // BuildUIObject, so the applied amount read here follows the stored line amount.
            get { return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount); }
        }

        [MultiCurrencyAmountMapping("Amount")] 
        public decimal AppliedAmount
        {
            get { return AppliedAmountMutable.Value; }
            set
            {
            }
        }

        public decimal AppliedAmountForeign
        {
            // A line with no foreign amount reports 0 rather than null.
            get { return BusinessObject.AmountForeign.GetValueOrDefault(); }
            set
            {
            }
        }

        /// <summary>
        /// This line type reports no sale amount or due totals: the sale amount and both due values
        /// are fixed at null, and the foreign sale amount at 0.
        /// </summary>
        public decimal? SaleAmount
        {
            get { return null; }
        }
        public decimal SaleAmountForeign
        {
            get { return 0; }
        }

        public decimal? TotalDue
        {
            get
            {
                return null;
            }
        }

        public decimal? TotalDueForeign
        {
            get
            {
                return null;
            }
        }

        public string Status
        {
            // Localised against Context.ProductProfile; StatusCode gives the raw enum value for
            // comparisons.
            get { return SummaryItem.Status.GetLocalisedText(Context.ProductProfile); }
        }

        public SaleRegisterStatus StatusCode
        {
            get { return SummaryItem.Status; }
        }

        public decimal DiscountAmount
        {
            get { return 0; }
            set
            {
            }
        }

        public decimal DiscountAmountForeign
        {
            get { return 0; }
            set
            {
            }
        }

        public DateTime? Date
        {
            get { return SummaryItem.DateOccurred; }
        }

        public string LinkedInvoiceNumber
        {
            // The invoice number shown for the line is the summary's EventId.
            get { return SummaryItem.EventId; }
        }

        public string CustomerPurchaseOrderIdentifier
        {
            get { return SummaryItem.CustomerPurchaseOrderIdentifier; }
        }

        public SaleRegisterType LineType
        {
            get { return SummaryItem.SaleType; }
        }

        public int SaleId
        {
            get { return SummaryItem.Id; }
        }

        /// <summary>
        /// The base implementation only returns the summary field, which this class never assigns.
        /// The derived classes override this to fill it on demand, and Status, Date, LineType and
        /// the other summary-backed properties all read through here.
        /// </summary>
        protected virtual ISaleDiscountSummary SummaryItem
        {
            get { return summary; }
        }

        /// <summary>
        /// Shared cache for the found summary; it is protected so the overrides can pass it to
        /// TryGetValue as an out argument.
        /// </summary>
        protected ISaleDiscountSummary summary;
        
        /// <summary>
        /// Resolved from the context on every access; no reference is held here.
        /// </summary>
        protected IPresentationSalesService PresentationService
        {
            get { return Context.CreateService<IPresentationSalesService>(); }
        }

        public int? AccountId { get { return BusinessObject.AccountId; }}

        /// <summary>
        /// These two return null when there is no summary, unlike the other summary-backed
        /// properties.
        /// </summary>
        public int? ForeignCurrencyId { get { return SummaryItem == null ? null : SummaryItem.ForeignCurrencyId; } }
        public string ForeignCurrencyCode { get { return SummaryItem == null ? null : SummaryItem.ForeignCurrencyCode; } }

        public void HandleExchangeRateChange(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
        }

        public UIReceivePaymentEventLineBase(IReceivePaymentEventLineBase businessEvent)
            : base(businessEvent)
        {
        }
    }

    public class UIReceivePaymentToSaleEventLine: UIReceivePaymentEventLineBase, IUIEntity<IReceivePaymentToSaleEventLine>
    {

        /// <summary>
        /// Hides the base property with the typed line; the as-cast yields null if the wrapped
        /// object is not a sale-event line.
        /// </summary>
        public new IReceivePaymentToSaleEventLine BusinessObject { get { return base.BusinessObject as IReceivePaymentToSaleEventLine; } }

        /// <summary>
        /// Typed overload that satisfies IUIEntity&lt;IReceivePaymentToSaleEventLine&gt; by
        /// forwarding to the base injection.
        /// </summary>
        public new void InjectBusinessObject(IReceivePaymentToSaleEventLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public bool IsFinanceCharge { get { return SummaryItem.IsFinanceCharge; } }

        public int SaleEventId { get { return BusinessObject.SaleEventId; } }
        
        protected override ISaleDiscountSummary SummaryItem
        {
            get
            {
                // The lookup runs only while nothing is cached. If both sources give null, the
                // field stays null and the lookup runs again on the next read.
                if (summary == null)
                {
                    // The preloaded container is reachable only when the context implements
                    // IReceivePaymentContext; any other context falls straight through to the
                    // service.
                    var context = Context as IReceivePaymentContext;
                    if (context != null)
                    {
                        var container = context.GetContainerObject();
                        if (container != null)
                        {
                            // TryGetValue writes straight into the cached field. On a hit, the
                            // summary is cached and returned without a service call; for example,
                            // SaleEventId 42 present in SaleEventDiscountSummaries comes from the
                            // dictionary. On a miss, the field is set to null before the service
                            // fallback.
                            if (container.SaleEventDiscountSummaries != null && container.SaleEventDiscountSummaries.TryGetValue(BusinessObject.SaleEventId, out summary))
                            {
                                return summary;
                            }
                        }                        
                    }
                    // Fallback fetch by sale event id when the container has no usable entry.
                    summary = PresentationService.GetSaleEventDiscountById(BusinessObject.SaleEventId);
                }

                return summary;
            }
        }

        public UIReceivePaymentToSaleEventLine(IReceivePaymentToSaleEventLine busObj): base(busObj)
        {
        }
    }

    public class UIReceivePaymentToSaleOrderLine: UIReceivePaymentEventLineBase, IUIEntity<IReceivePaymentToSaleOrderLine>
    {
        public new IReceivePaymentToSaleOrderLine BusinessObject { get { return base.BusinessObject as IReceivePaymentToSaleOrderLine; } }

        public new void InjectBusinessObject(IReceivePaymentToSaleOrderLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public int SaleOrderId { get { return BusinessObject.SaleOrderId; } }

        protected override ISaleDiscountSummary SummaryItem
        {
            get
            {
                if (summary == null)
                {
                    // Here the cast is to the concrete ReceivePaymentContext, so only that class
                    // gives access to the order summaries held in the container.
                    var context = Context as ReceivePaymentContext;
                    if (context != null)
                    {
                        var container = context.GetContainerObject();
                        if (container != null)
                        {
                            // Same caching pattern as the sale-event line, keyed by SaleOrderId in
                            // SaleOrderDiscountSummaries.
                            if (container.SaleOrderDiscountSummaries != null && container.SaleOrderDiscountSummaries.TryGetValue(BusinessObject.SaleOrderId, out summary))
                            {
                                return summary;
                            }
                        }
                    }
                    summary = PresentationService.GetSaleOrderDiscountById(BusinessObject.SaleOrderId);
                }

                return summary;
            }
        }
        
        public UIReceivePaymentToSaleOrderLine(IReceivePaymentToSaleOrderLine busObj)
            : base(busObj)
        {
        }
    }
}
