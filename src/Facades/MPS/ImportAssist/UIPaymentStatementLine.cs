/*
 * Wraps a single payment statement line. The date, invoice number, type fields and amount are read
 * from the entity, and NotProcessedReason reads and writes through to it. RecordId, CardId,
 * CategoryId, SalesType, TempInvoiceNumber, CustomerName, PaymentStatus and PaymentProcessStatus
 * are held only on this wrapper and start at their default values until set.
 */
using System;
using VALNEVIK.Huxley.API.Entities.MPS.ImportAssist;
using VALNEVIK.Huxley.API.Enums.MPS.ImportAssist;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.MPS.ImportAssist
{
    public class UIPaymentStatementLine : UIObject<IPaymentStatementLine>
    {
        #region Constructors

        public UIPaymentStatementLine(IPaymentStatementLine paymentStatementLine)
            : base(paymentStatementLine)
        {
        }

        #endregion

        #region Public Properties

        public int RecordId { get; set; }
        
        public DateTime PaymentAdjustmentDate => BusinessObject.PaymentAdjustmentDate;

        public string InvoiceNumber => BusinessObject.InvoiceNumber;

        public string ProviderType => BusinessObject.ProviderType;

        public string PaymentMethod => BusinessObject.PaymentMethod;

        public string PaymentDescriptionType => BusinessObject.PaymentDescriptionType;

        public decimal Amount => BusinessObject.Amount;

        /// <summary>
        /// CardId and CategoryId start as null until they are set.
        /// </summary>
        public int? CardId { get; set; }

        public int? CategoryId { get; set; }

        public SaleRegisterType SalesType { get; set; }

        public string TempInvoiceNumber { get; set; }

        /// <summary>
        /// The only property on this class whose setter writes back to the entity.
        /// </summary>
        public string NotProcessedReason
        {
            get { return BusinessObject.NotProcessedReason; }
            set { BusinessObject.NotProcessedReason = value; }
        }

        public string CustomerName { get; set; }
        #endregion

        #region Convenience Properties for UI Lookup

        public PaymentResultType PaymentStatus { get; set; }

        #endregion

        #region Convenience Properties for State Machine

        public PaymentProcessStatusType PaymentProcessStatus { get; set; }

        #endregion

    }
}
