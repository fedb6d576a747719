/*
 * Wraps a bank-deposit line of a cash receipt event as a UI entity and works out which earlier
 * event the deposited money came from. GetOriginalEventID tests the business line against a chain
 * of source-line interfaces and reads that interface's own event id. OriginalEventId calls it on
 * first read and keeps the answer in a field. The explicit IUIObject members give typed access to
 * the base class's business object and its injection.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using Huxley.API.Entities.Lines;
    using UI.API.Base;
    using UI.Framework.Attributes;
    using UI.Model.Facades.Base;

    /// <summary>
    /// Acts as both a general cash receipt event line and a typed entity for
    /// ICashReceiptEventBankDepositLine, so callers can use either view of the same business
    /// object.
    /// </summary>
    public class UICashReceiptEventBankDepositLine
        : UICashReceiptEventLine,
        IUIEntity<ICashReceiptEventBankDepositLine>
    {
        /// <summary>
        /// Filled by the OriginalEventId getter. While it stays null, either because no lookup has
        /// run or because the line matched no source type, each read repeats the lookup.
        /// </summary>
        private int? _originalEventID;

        /// <summary>
        ///  Initializes a new instance of the <see cref="UICashReceiptEventBankDepositLine" /> class.
        /// </summary>
        public UICashReceiptEventBankDepositLine()
            : base()
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="UICashReceiptEventBankDepositLine" /> class.
        /// </summary>
        /// <param name="reversalLine">The reversal line.</param>
        public UICashReceiptEventBankDepositLine(ICashReceiptEventLine reversalLine)
            : base(reversalLine)
        {
        }

        /// <summary>
        /// Hands the typed bank-deposit line to the base constructor, so the same object later
        /// comes back through the typed BusinessObject member.
        /// </summary>
        public UICashReceiptEventBankDepositLine(ICashReceiptEventBankDepositLine cashReceiptEventBankDepositLine)
            : base(cashReceiptEventBankDepositLine)
        {
        }

        /// <summary>
        /// Checks the line against each source-line interface in a fixed order, and the first match
        /// decides the result. For example, a line that implements
        /// ICashReceiptEventBankDepositFromSaleLine returns its SaleEventId. A line that matches no
        /// branch returns null, and so does a null line, because the `is` tests are false for null.
        /// </summary>
        public static int? GetOriginalEventID(ICashReceiptEventBankDepositLine line)
        {
            // Starts as null, so a line of any type not listed below yields no event id.
            int? eventId = null;
            if (line is ICashReceiptEventBankDepositFromBuildItemLine)
            {
                eventId = ((ICashReceiptEventBankDepositFromBuildItemLine)line).BuildItemEventId;
            }
            else if (line is ICashReceiptEventBankDepositFromCashPaymentLine)
            {
                eventId = ((ICashReceiptEventBankDepositFromCashPaymentLine)line).CashPaymentEventId;
            }
            else if (line is ICashReceiptEventBankDepositFromCashReceiptLine)
            {
                eventId = ((ICashReceiptEventBankDepositFromCashReceiptLine)line).CashReceiptEventId;
            }
            else if (line is ICashReceiptEventBankDepositFromGeneralAccountingLine)
            {
                eventId = ((ICashReceiptEventBankDepositFromGeneralAccountingLine)line).GeneralAccountingEventId;
            }
            else if (line is ICashReceiptEventBankDepositFromInventoryAdjustmentLine)
            {
                eventId = ((ICashReceiptEventBankDepositFromInventoryAdjustmentLine)line).InventoryAdjustmentEventId;
            }
            else if (line is ICashReceiptEventBankDepositFromPayRefundLine)
            {
                eventId = ((ICashReceiptEventBankDepositFromPayRefundLine)line).PayRefundEventId;
            }
            else if (line is ICashReceiptEventBankDepositFromPurchaseLine)
            {
                eventId = ((ICashReceiptEventBankDepositFromPurchaseLine)line).PurchaseEventId;
            }
            else if (line is ICashReceiptEventBankDepositFromReceivePaymentLine)
            {
                eventId = ((ICashReceiptEventBankDepositFromReceivePaymentLine)line).ReceivePaymentEventId;
            }
            else if (line is ICashReceiptEventBankDepositFromSaleLine)
            {
                eventId = ((ICashReceiptEventBankDepositFromSaleLine)line).SaleEventId;
            }
            else if (line is ICashReceiptEventBankDepositFromPayBillLine)
            {
                eventId = ((ICashReceiptEventBankDepositFromPayBillLine)line).PayBillEventId;
            }
            else if (line is ICashReceiptEventBankDepositFromReceiveRefundLine)
            {
                eventId = ((ICashReceiptEventBankDepositFromReceiveRefundLine)line).ReceiveRefundEventId;
            }
            else if (line is ICashPaymentEventBankDepositFromEmployeePaymentLine)
            {
                eventId = ((ICashPaymentEventBankDepositFromEmployeePaymentLine)line).EmployeePaymentEventId;
            }
            else if (line is ICashReceiptEventBankDepositFromTransferMoneyLine)
            {
                eventId = ((ICashReceiptEventBankDepositFromTransferMoneyLine)line).TransferMoneyEventId;
            }

            // Holds the id from the matching branch, or null when no branch matched.
            return eventId;
        }

        /// <summary>
        /// The plain mapping ties the property to "OriginalEventId". The typed mappings name, for
        /// each concrete source-line type, the property that holds its event id, matching the reads
        /// in GetOriginalEventID.
        /// </summary>
        [BusinessEntityPropertyMapping("OriginalEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashReceiptEventBankDepositFromCashReceiptLine), "CashReceiptEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashReceiptEventBankDepositFromBuildItemLine), "BuilditemEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashReceiptEventBankDepositFromCashPaymentLine), "CashPaymentEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashReceiptEventBankDepositFromGeneralAccountingLine), "GeneralAccountingEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashReceiptEventBankDepositFromInventoryAdjustmentLine), "InventoryAdjustmentEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashReceiptEventBankDepositFromPayBillLine), "PayBillEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashReceiptEventBankDepositFromPayRefundLine), "PayRefundEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashReceiptEventBankDepositFromPurchaseLine), "PurchaseEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashReceiptEventBankDepositFromReceivePaymentLine), "ReceivePaymentEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashReceiptEventBankDepositFromReceiveRefundLine), "ReceiveRefundEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashReceiptEventBankDepositFromSaleLine), "SaleEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashReceiptEventBankDepositFromTransferMoneyLine), "TransferMoneyEventId")]
        public int? OriginalEventId
        {
            get
            {
                // The lookup runs only when nothing is cached yet and the held object really is a
                // bank-deposit line. Otherwise the getter returns the cached value, or null.
                if (!this._originalEventID.HasValue && this.BusinessObject is ICashReceiptEventBankDepositLine)
                {
                    // Goes through the explicit typed interface to hand GetOriginalEventID the
                    // business object as an ICashReceiptEventBankDepositLine.
                    this._originalEventID = GetOriginalEventID(((IUIObject<ICashReceiptEventBankDepositLine>)this).BusinessObject);
                }

                return this._originalEventID;
            }
        }

        /// <summary>
        /// Routes typed injection to the base class's untyped InjectBusinessObject, so a single
        /// stored business object backs both views.
        /// </summary>
        void IUIObject<ICashReceiptEventBankDepositLine>.InjectBusinessObject(ICashReceiptEventBankDepositLine businessObject)
        {
            this.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// The `as` cast yields null when the held business object is not a bank-deposit line.
        /// </summary>
        ICashReceiptEventBankDepositLine IUIObject<ICashReceiptEventBankDepositLine>.BusinessObject => this.BusinessObject as ICashReceiptEventBankDepositLine;
    }
}
