// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    /// <summary>
    /// One employee's pay: its lines, and the gross, deductions, tax and net worked out from them
    /// (Amount is the net pay).
    /// </summary>
    public interface IEmployeePaymentEvent : IAggregateRoot, IBaseTransferEvent
    {
        new int? CardId { get; set; }
        Guid PayRunId { get; set; }
        DateTime? PayPeriodStart { get; set; }
        DateTime? PayPeriodEnd { get; set; }
        VALNEVIK.Huxley.API.Enums.Payroll.PaymentMethodEmployee PaymentMethod { get; set; }
        bool ChequeAlreadyPrinted { get; set; }
        string Address { get; set; }
        IList<IEmployeePaymentEventLineBase> Lines { get; }
        decimal GrossPay { get; }
        decimal Deductions { get; }
        decimal Tax { get; }
        decimal NetPay { get; }
        int? PayPeriodCount { get; }
        bool? IsElectronicallyProcessed { get; }
        decimal NumberOfPayPeriods { get; }
        int? ReversedEmployeePaymentEventId { get; }
        VALNEVIK.Huxley.API.Enums.DocumentAction DeliveryIntention { get; set; }
        IDictionary<int, IEmployeePaymentEventAllocation> EmployeePaymentEventAllocations { get; }
        IList<IPayRunTimeAllocationData> TimeAllocationData { get; }
        VALNEVIK.Huxley.API.Enums.Payroll.StpPayRunStatus OriginalEventStpPayRunStatus { get; }
    }
}
