/*
 * Wraps one activity slip transaction line. The slip id, amount and units are read-only
 * pass-throughs, and only the transaction id is writable on the business object. Cost figures are
 * computed on demand. CostPerHour loads the activity slip and asks the activity slip service for
 * its provider card's hourly cost, and CostOfSales multiplies that by Units.
 */
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    using VALNEVIK.Huxley.API.Entities;
    using Base;
    using VALNEVIK.Huxley.API.Services.TimeBilling;

    public class UIActivitySlipTransactionLine : UIEntity<IActivitySlipTransactionLine>
    {
        public UIActivitySlipTransactionLine()
        {
        }

        public UIActivitySlipTransactionLine(IActivitySlipTransactionLine slipTransactionLine)
            : base(slipTransactionLine)
        {
        }

        public int ActivitySlipTransactionId
        {
            get { return BusinessObject.ActivitySlipTransactionId; }
            set { BusinessObject.ActivitySlipTransactionId = value; }
        }

        public int ActivitySlipId
        {
            get { return BusinessObject.ActivitySlipId; }
        }

        public decimal Amount
        {
            get { return BusinessObject.Amount; }
        }

        public decimal Units
        {
            get { return BusinessObject.Units; }
        }

        /// <summary>
        /// ActivityId through IncomeAccountId, Notes, Rate and SaleTimeBillingLineReference are
        /// plain facade values with no link to the business object.
        /// </summary>
        public int ActivityId { get; set; }

        public int? JobId { get; set; }

        public DateTime ActivitySlipDate { get; set; }

        public int TaxCodeId { get; set; }

        public int IncomeAccountId { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// Recomputed on every read through GetCostperHour, so each read makes two service calls.
        /// </summary>
        public decimal CostPerHour
        {
            get { return GetCostperHour(); }
        }

        public decimal Rate { get; set; }

        public object SaleTimeBillingLineReference { get; set; }

        public decimal CostOfSales {
            // Example: 2.5 units at a cost per hour of 40 give 100. Each read repeats the cost
            // lookup.
            get { return Units * CostPerHour; }
        }

        /// <summary>
        /// Loads the activity slip by ActivitySlipId, then asks the same service for the hourly
        /// cost of that slip's provider card.
        /// </summary>
        private decimal GetCostperHour()
        {
            var activitySlip = ActivitySlipService.GetItemById(this.ActivitySlipId);

            decimal costPerHour = ActivitySlipService.GetCostPerHourByCardId(activitySlip.ProviderCardId);

            return costPerHour;
        }


        /// <summary>
        /// Each read calls Context.CreateService, so GetCostperHour requests the service twice.
        /// </summary>
        private IActivitySlipService ActivitySlipService 
        {
            get { return Context.CreateService<IActivitySlipService>(); }
        }
    }
}
