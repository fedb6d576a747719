/*
 * Gives the UI read-only access to a card's payment history: the last transaction and payment
 * dates, the average days to pay, and the highest transaction amount and balance, each read
 * straight from the ICardPaymentHistory.
 */
using System;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UIPaymentHistory : UIObject<ICardPaymentHistory>
    {
        public UIPaymentHistory(ICardPaymentHistory paymentHistory) : base(paymentHistory)
        {
        }

        #region Public Properties

        public DateTime? LastTransactionDate
        {
            get
            {
                return BusinessObject.LastTransactionDate;
            }
        }

        public DateTime? LastPaymentDate
        {
            get
            {
                return BusinessObject.LastPaymentDate;
            }
        }

        /// <summary>
        /// The only non-nullable figure here; the dates and amounts above and below may be empty.
        /// </summary>
        public int AverageDaysToPay
        {
            get
            {
                return BusinessObject.AverageDaysToPay;
            }
        }

        public decimal? HighestTransactionAmount
        {
            get
            {
                return BusinessObject.HighestTransactionAmount;
            }
        }

        public decimal? HighestBalance
        {
            get
            {
                return BusinessObject.HighestBalance;
            }
        }
        #endregion
    }
}
