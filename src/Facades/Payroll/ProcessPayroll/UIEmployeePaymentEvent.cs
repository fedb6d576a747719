/*
 * Wraps an employee payment event business object for the UI, passing most properties straight
 * through to it. The employee, statement text, line list and pay run id are kept in fields, filled
 * from the business object on first read, and their setters write back to it. Employee comes from
 * InjectEmployee or from a card service lookup by CardId. PaymentEventLines turns the business
 * object's mixed line list into typed UI line wrappers. Expense and superannuation expense lines
 * each gain an extra generated entry that cannot be added.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    using ARLive;
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.API.Enums.Payroll;
    using VALNEVIK.Huxley.API.Enums.Validation;
    using VALNEVIK.Huxley.API.Services.Core;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.API.Services.PayrollAU;
    using VALNEVIK.Huxley.API.ValueObjects;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Cards;
    using VALNEVIK.Huxley.UI.Model.Facades.Events;
    using VALNEVIK.Huxley.UI.Resources;
    using VALNEVIK.Huxley.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class UIEmployeePaymentEvent : UIBaseTransferEvent, IUIEntity<IEmployeePaymentEvent>
    {
        /// <summary>
        /// Cached employee wrapper, filled either by InjectEmployee or on the first read of
        /// Employee.
        /// </summary>
        private UIEmployee _employee;

        /// <summary>
        /// Key of the allocation whose banking details supply the statement text.
        /// </summary>
        private const int FirstAllocation = 1;

        /// <summary>
        /// Cached statement text; null means it has not yet been read from the allocation keyed 1.
        /// </summary>
        private string _statementText;

        /// <summary>
        /// UI line list built on the first read of PaymentEventLines and reused afterwards.
        /// </summary>
        private UIEmployeePaymentEventLineBaseList _lines;

        /// <summary>
        /// Cached pay run id; Guid.Empty means no id has been taken yet.
        /// </summary>
        private Guid _payRunId;

        public UIEmployeePaymentEvent(IEmployeePaymentEvent employeePaymentEvent)
            : base(employeePaymentEvent)
        {
        }

        /// <summary>
        /// The as cast yields null if the base holds an object of another type.
        /// </summary>
        new public IEmployeePaymentEvent BusinessObject
        {
            get
            {
                return base.BusinessObject as IEmployeePaymentEvent;
            }
        }

        /// <summary>
        /// Injects the business object.
        /// </summary>
        /// <param name="businessObject">The business object.</param>
        new public void InjectBusinessObject(IEmployeePaymentEvent businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// A new card service is created from the context on each access.
        /// </summary>
        private IIntCardService CardService
        {
            get
            {
                return this.Context.CreateService<IIntCardService>(false);
            }
        }

        /// <summary>
        /// Filling the cache here lets the Employee getter skip the card service lookup; the
        /// business object's CardId is left unchanged.
        /// </summary>
        public void InjectEmployee(ICard employee)
        {
            this._employee = this.BuildUIObject<ICard, UIEmployee>(employee);
        }

        [BusinessEntityPropertyMapping("CardId")]
        public UIEmployee Employee
        {
            get
            {
                if (_employee == null)
                {
                    // The card is kept only if it is an employee; otherwise _employee stays null
                    // and the lookup runs again on the next read. CardId.Value throws if CardId is
                    // null.
                    IEmployee employee = CardService.GetItemById(this.BusinessObject.CardId.Value) as IEmployee;

                    if (employee != null)
                    {
                        _employee = BuildUIObject<ICard, UIEmployee>(employee);
                    }
                }

                return _employee;
            }

            set
            {
                // The comparison is by reference. Setting null clears the cache but leaves CardId
                // as it was, so the next read reloads the employee from the old CardId.
                if (_employee != value)
                {
                    _employee = value;

                    if (value != null)
                    {
                        this.BusinessObject.CardId = value.Id;
                    }
                }
            }
        }

        public int? AccountId
        {
            get
            {
                return this.BusinessObject.AccountId;
            }

            set
            {
                this.BusinessObject.AccountId = value;
            }
        }

        public int EmployeeId
        {
            get
            {
                // Reading Value throws InvalidOperationException when CardId has no value.
                return BusinessObject.CardId.Value;
            }
        }

        public DateTime? PayPeriodStart
        {
            get
            {
                return this.BusinessObject.PayPeriodStart;
            }

            set
            {
                this.BusinessObject.PayPeriodStart = value;
            }
        }

        public DateTime? PayPeriodEnd
        {
            get
            {
                return this.BusinessObject.PayPeriodEnd;
            }

            set
            {
                this.BusinessObject.PayPeriodEnd = value;
            }
        }

        public int? PayPeriodCount
        {
            get
            {
                return this.BusinessObject.PayPeriodCount;
            }
        }

        public PaymentMethodEmployee PaymentMethod
        {
            get
            {
                return this.BusinessObject.PaymentMethod;
            }

            set
            {
                this.BusinessObject.PaymentMethod = value;
            }
        }

        public bool IsElectronicallyProcessed
        {
            get
            {
                // A null flag on the business object is reported as false.
                if (this.BusinessObject.IsElectronicallyProcessed.HasValue)
                {
                    return this.BusinessObject.IsElectronicallyProcessed.Value;
                }
                else
                {
                    return false;
                }
            }
        }

        public string Address
        {
            get
            {
                return this.BusinessObject.Address;
            }
        }

        public decimal NumberOfPayPeriods
        {
            get
            {
                return this.BusinessObject.NumberOfPayPeriods;
            }
        }

        public int? ReversedEmployeePaymentEventId
        {
            get
            {
                return this.BusinessObject.ReversedEmployeePaymentEventId;
            }
        }

        public bool ChequeAlreadyPrinted
        {
            get
            {
                return this.BusinessObject.ChequeAlreadyPrinted;
            }
            set
            {
                this.BusinessObject.ChequeAlreadyPrinted = value;
            }
        }

        [BusinessEntityPropertyMapping("DeliveryIntention")]
        public UIDocumentAction DeliveryStatus
        {
            get
            {
                return UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(this.BusinessObject.DeliveryIntention);
            }

            set
            {
                this.BusinessObject.DeliveryIntention = UIDocumentActionMethods.ConvertUIDocumentActionToDocumentAction(value);
            }
        }

        public IDictionary<int, IEmployeePaymentEventAllocation> EmployeePaymentEventAllocations
        {
            get
            {
                return this.BusinessObject.EmployeePaymentEventAllocations;
            }
        }

        private IList<IEmployeePaymentEventLineBase> Lines
        {
            get
            {
                return this.BusinessObject.Lines;
            }
        }

        public string StatementText
        {
            get
            {
                // The lookup runs only while the cache is null and at least one allocation exists.
                // If no allocation has key 1, the text stays null and the lookup is repeated on
                // the next read.
                if (_statementText == null && this.BusinessObject.EmployeePaymentEventAllocations.Count() > 0)
                {
                    IEmployeePaymentEventAllocation allocation;

                    this.BusinessObject.EmployeePaymentEventAllocations.TryGetValue(FirstAllocation, out allocation);

                    if (allocation != null)
                    {
                        _statementText = allocation.BankingDetails.Detail1;
                    }  
                }

                return _statementText;
            }

            set
            {
                _statementText = value;

                // Every allocation gets the same Detail1, so the text stays consistent whichever
                // allocation is later read.
                this.BusinessObject.EmployeePaymentEventAllocations.Values.ForEach(t => t.BankingDetails.Detail1 = value);
            }
        }

        [BusinessEntityPropertyMapping("Lines")]
        public UIEmployeePaymentEventLineBaseList PaymentEventLines
        {
            get
            {
                if (_lines == null)
                {
                    // The business lines are copied to a local list before any wrapper is built.
                    IList<IEmployeePaymentEventLineBase> lines = new List<IEmployeePaymentEventLineBase>();
                    foreach (IEmployeePaymentEventLineBase item in this.Lines)
                    {
                        lines.Add(item);
                    }

                    _lines = new UIEmployeePaymentEventLineBaseList();
                    foreach (var line in lines)
                    {
                        // The first matching interface decides the wrapper type, so the order of
                        // these checks matters for a line that implements more than one. A line
                        // matching none of them is left out of the UI list.
                        if (line is IEmployeePaymentEventLine)
                        {
                            _lines.Add(BuildUIObject<IEmployeePaymentEventLine, UIEmployeePaymentEventLine>(line as IEmployeePaymentEventLine));
                        }
                        else if (line is IEmployeePaymentEventTaxLine)
                        {
                            _lines.Add(BuildUIObject<IEmployeePaymentEventTaxLine, UIEmployeePaymentEventTaxLine>(line as IEmployeePaymentEventTaxLine));
                        }
                        else if (line is IEmployeePaymentEventDeductionLine)
                        {
                            _lines.Add(BuildUIObject<IEmployeePaymentEventDeductionLine, UIEmployeePaymentEventDeductionLine>(line as IEmployeePaymentEventDeductionLine));
                        }
                        else if (line is IEmployeePaymentEventEntitlementLine)
                        {
                            var item = BuildUIObject<IEmployeePaymentEventEntitlementLine, UIEmployeePaymentEventEntitlementLine>(line as IEmployeePaymentEventEntitlementLine);
                            // The account is taken from the employee's wages expense account
                            // instead of the business line. This reads Employee, which may run the
                            // card lookup, and throws if Employee is null.
                            item.AccountId = this.Employee.PayrollDetails.WagesExpenseAccountId;
                            
                            _lines.Add(item);
                        }
                        else if (line is IEmployeePaymentEventExpenseLine)
                        {
                            _lines.Add(BuildUIObject<IEmployeePaymentEventExpenseLine, UIEmployeePaymentEventExpenseLine>(line as IEmployeePaymentEventExpenseLine));
                            
                            // The expense line yields two UI entries over the same business line:
                            // the editable wrapper and a generated one with AllowAdd false. Two
                            // expense lines therefore give four UI entries.
                            var generatedLine = BuildUIObject<IEmployeePaymentEventExpenseLine, UIEmployeePaymentEventExpenseLineGenerated>(line as IEmployeePaymentEventExpenseLine);
                            generatedLine.AllowAdd = false;
                            _lines.Add(generatedLine);
                        }
                        else if (line is IEmployeePaymentEventHourlyWagesLine)
                        {
                            _lines.Add(BuildUIObject<IEmployeePaymentEventHourlyWagesLine, UIEmployeePaymentEventHourlyWagesLine>(line as IEmployeePaymentEventHourlyWagesLine));
                        } 
                        else if(line is IEmployeePaymentEventSuperannuationExpenseLine)
                        {
                            _lines.Add(BuildUIObject<IEmployeePaymentEventSuperannuationExpenseLine, UIEmployeePaymentEventSuperannuationExpenseLine>(line as IEmployeePaymentEventSuperannuationExpenseLine));
                            
                            // As with expense lines, a second generated wrapper over the same
                            // business line is added with AllowAdd false.
                            var generatedLine = BuildUIObject<IEmployeePaymentEventSuperannuationExpenseLine, UIEmployeePaymentEventSuperannuationExpenseLineGenerated>(line as IEmployeePaymentEventSuperannuationExpenseLine);
                            generatedLine.AllowAdd = false;
                            _lines.Add(generatedLine);
                        }
                        else if (line is IEmployeePaymentEventSuperannuationDeductionAfterTaxLine)
                        {
                            _lines.Add(BuildUIObject<IEmployeePaymentEventSuperannuationDeductionAfterTaxLine, UIEmployeePaymentEventSuperannuationDeductionAfterTaxLine>(line as IEmployeePaymentEventSuperannuationDeductionAfterTaxLine));
                        }
                        else if (line is IEmployeePaymentEventSuperannuationDeductionBeforeTaxLine)
                        {
                            _lines.Add(BuildUIObject<IEmployeePaymentEventSuperannuationDeductionBeforeTaxLine, UIEmployeePaymentEventSuperannuationDeductionBeforeTaxLine>(line as IEmployeePaymentEventSuperannuationDeductionBeforeTaxLine));
                        }
                    }
                }

                return _lines;
            }
        }

        public IList<IPayRunTimeAllocationData> TimeAllocationData
        {
            get
            {
                return this.BusinessObject.TimeAllocationData;
            }
        }

        public Guid PayRunId
        {
            get
            {
                // The id is cached only when the business object's id is not empty; while it is
                // empty, the read is repeated each time.
                if (_payRunId == Guid.Empty)
                {
                    _payRunId = this.BusinessObject.PayRunId;
                }

                return _payRunId;
            }

            set
            {
                // Only the first non-empty id is kept. Later sets are ignored, and the cached id
                // is written back to the business object. For example, set A and then set B: the
                // field stays A and the business PayRunId is reset to A. An id already loaded by
                // the getter cannot be replaced.
                if (_payRunId == Guid.Empty)
                {
                    _payRunId = value;
                }

                this.BusinessObject.PayRunId = _payRunId;
            }
        }

        public StpPayRunStatus OriginalEventStpPayRunStatus
        {
            get
            {
                return this.BusinessObject.OriginalEventStpPayRunStatus;
            }
        }
    }
}
