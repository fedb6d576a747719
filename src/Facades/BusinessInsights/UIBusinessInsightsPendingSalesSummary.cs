/*
 * Read-only UI wrapper for one pending sales entry, passing through its identifiers, type,
 * customer name, sales date, number and amount from the wrapped object. AmountDecimal returns
 * Amount again under a second name.
 */
using System;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.BusinessInsights
{
    public class UIBusinessInsightsPendingSalesSummary : UIObject<IBusinessInsightsPendingSalesSummary>, IBusinessInsightsPendingSalesSummary
    {
        public UIBusinessInsightsPendingSalesSummary(IBusinessInsightsPendingSalesSummary summary) : base(summary) { }
        
        public int Id { get { return BusinessObject.Id; } }

        public int CardId { get { return BusinessObject.CardId; } }

        public string Type { get { return BusinessObject.Type; } }

        public string CustomerName { get { return BusinessObject.CustomerName; } }

        /// <summary>
        /// SalesDate is nullable and a missing date passes through as null.
        /// </summary>
        public DateTime? SalesDate { get { return BusinessObject.SalesDate; } }

        public string InvNo { get { return BusinessObject.InvNo; } }

        public decimal Amount { get { return BusinessObject.Amount; } }

        public decimal AmountDecimal { get { return Amount; } }
    }
}
