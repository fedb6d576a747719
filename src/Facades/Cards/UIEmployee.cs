/*
 * Wraps an employee card entity for the UI, exposing its payment method, payroll details and up to
 * three pay allocations, which are the accounts the pay is split across. The PaymentMethod setter
 * resets NumberOfElectronicAccounts, and that setter adds or removes entries keyed 1 to 3 in the
 * entity's PayAllocations dictionary and sets the amount and type of the affected allocation.
 * PayAllocation1 to PayAllocation3 build and cache their wrappers on first read, over the
 * dictionary's existing entry or over a new allocation from the card service, and only for cards
 * whose Type is Employee. Payroll details are either injected or loaded on first read, first from
 * a pay-employee context's container and then from the payroll service. UIEmployeeList holds a
 * list of these wrappers.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Context;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UIEmployee : UICard, IUIEntity<IEmployee>
    {
        /// <summary>
        /// Cached payroll details wrapper, filled by InjectEmployeePayrollDetails or on first read
        /// of PayrollDetails; nothing here clears it once it is set.
        /// </summary>
        private UIEmployeePayrollDetails _payrollDetails;
        /// <summary>
        /// Backing value for NumberOfElectronicAccounts; while it is Unknown and the pay is
        /// electronic, the getter works it out from the allocation count.
        /// </summary>
        private NumberOfAllocationAccounts _numberOfElectronicAccounts;
        /// <summary>
        /// Cached wrappers for allocations 1 to 3; once built they are kept even if the matching
        /// dictionary entry is later removed.
        /// </summary>
        private UIEmployeePayAllocation _payAllocation1;
        private UIEmployeePayAllocation _payAllocation2;
        private UIEmployeePayAllocation _payAllocation3;
        
        public UIEmployee(IEmployee employee)
            : base(employee)
        {
        }

        /// <summary>
        /// Hides the base property to give the typed employee; the `as` cast gives null if the base
        /// object is not an IEmployee.
        /// </summary>
        public new IEmployee BusinessObject
        {
            get
            {
                return base.BusinessObject as IEmployee;
            }
        }

        public void InjectBusinessObject(IEmployee businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public PayMethod PaymentMethod
        {            
            get
            {
                // Reading normalises Unknown to Cheque on the entity itself, so this getter writes
                // to the business object.
                if (BusinessObject.PaymentMethod == PayMethod.Unknown)
                    BusinessObject.PaymentMethod = PayMethod.Cheque;
                
                return BusinessObject.PaymentMethod;
            }
            set
            {
                // Electronic funds means one account, so the NumberOfElectronicAccounts setter
                // drops allocations 2 and 3 and gives allocation 1 the full 100 as Balance; any
                // other method sets Unknown, which matches no case in that setter and leaves the
                // allocations as they are.
                if (value == PayMethod.ElectronicFunds)
                    NumberOfElectronicAccounts = NumberOfAllocationAccounts.One;
                else
                    NumberOfElectronicAccounts = NumberOfAllocationAccounts.Unknown;

                BusinessObject.PaymentMethod = value;
            }
        }

        /// <summary>
        /// The service used to load the payroll details of the current employee
        /// </summary>
        private IEmployeePayrollDetailsService EmployeePayrollDetailsService
        {
            // A service is requested from the context on every access; the cast throws
            // InvalidCastException if the context does not implement IServiceCreator.
            get { return ((IServiceCreator)Context).CreateService<IEmployeePayrollDetailsService>(false); }
        }

        /// <summary>
        /// This method has been added to inject an already construted employee payroll details into 
        /// the UI model
        /// </summary>
        public void InjectEmployeePayrollDetails(IEmployeePayrollDetails employeePayrollDetails)
        {
            // A null argument is ignored, so previously cached details stay in place.
            if (employeePayrollDetails != null)
            {
                _payrollDetails = BuildUIObject<IEmployeePayrollDetails, UIEmployeePayrollDetails>(employeePayrollDetails);
                // Back-reference so the details wrapper can reach this employee.
                _payrollDetails.Employee = this;
            }
        }
        /// <summary>
        /// Injects the payroll settings into the UIEmployeePayrollDetails
        /// </summary>
        public void InjectPayrollSettings(VALNEVIK.Huxley.API.Entities.PayrollAU.IPayrollSettings payrollSettings)
        {
            // Settings passed before any payroll details are cached are dropped, so
            // InjectEmployeePayrollDetails (or a read of PayrollDetails) has to come first.
            if (_payrollDetails != null)
                _payrollDetails.InjectPayrollSettings(payrollSettings);
        }
        /// <summary>
        /// Follows the same order rule as InjectPayrollSettings: registers are forwarded only once
        /// details are cached, and a null collection is ignored.
        /// </summary>
        public void InjectEmployeePayrollCategoryRegisters(IEnumerable<VALNEVIK.Huxley.API.Entities.PayrollAU.IEmployeePayrollCategoryRegisters> registers)
        {
            if (_payrollDetails != null && registers != null)
                _payrollDetails.InjectEmployeePayrollCategoryRegisters(registers);
        }
        /// <summary>
        /// We will return a UI model object containing the payroll details related to the employee.
        /// Required for payroll related fields
        /// </summary>
        public UIEmployeePayrollDetails PayrollDetails
        {
            get
            {
                if (_payrollDetails == null)
                {
                    // In a pay-employee context, details already held by the context's container
                    // are used first, before any service call.
                    if (Context is PayEmployeeContext)
                    {
                        var container = ((PayEmployeeContext)Context).GetContainerObject();
                        if (container != null && container.EmployeePayrollDetails != null)
                            _payrollDetails = BuildUIObject<IEmployeePayrollDetails, UIEmployeePayrollDetails>(container.EmployeePayrollDetails);
                    }
                    // Each later source is tried only if the wrapper is still null: first the
                    // stored details for this employee's Id, then a blank new item from the
                    // service.
                    if (_payrollDetails == null)
                        _payrollDetails = BuildUIObject<IEmployeePayrollDetails, UIEmployeePayrollDetails>(EmployeePayrollDetailsService.GetEmployeePayrollDetailsByEmployee(BusinessObject.Id));
                    if (_payrollDetails == null)
                        _payrollDetails = BuildUIObject<IEmployeePayrollDetails, UIEmployeePayrollDetails>(EmployeePayrollDetailsService.GetNewItem());
                }

                return _payrollDetails;
            }
        }

        /// <summary>
        /// Used to distribute the pay to single or multiple accounts. 
        /// </summary>
        public NumberOfAllocationAccounts NumberOfElectronicAccounts
        {
            get
            {
                // Inference happens only when the stored value is Unknown and the method is
                // electronic; reading PaymentMethod here can itself turn Unknown into Cheque. Two
                // dictionary entries give Two, and a count of 0 or above 3 leaves Unknown.
                if (_numberOfElectronicAccounts == NumberOfAllocationAccounts.Unknown && PaymentMethod == PayMethod.ElectronicFunds)
                {
                    if (PayAllocations.Count == 1)   
                        _numberOfElectronicAccounts = NumberOfAllocationAccounts.One;
                    else if (PayAllocations.Count == 2)
                        _numberOfElectronicAccounts = NumberOfAllocationAccounts.Two;
                    else if (PayAllocations.Count == 3)
                        _numberOfElectronicAccounts = NumberOfAllocationAccounts.Three;
                }

                return _numberOfElectronicAccounts;                
            }
            set
            {
                // The value is stored before the dictionary is adjusted; reading PayAllocationN
                // below may build wrappers and fetch new allocations from the card service.
                _numberOfElectronicAccounts = value;
                switch (value)
                {
                    case NumberOfAllocationAccounts.One:
                        {
                            // remove the second and third allocation accounts if they exist
                            if (PayAllocations.ContainsKey(2))
                                PayAllocations.Remove(2);
                            if (PayAllocations.ContainsKey(3))
                                PayAllocations.Remove(3);
                            // if the first allocation sccount doesn't exist 
                            if (!PayAllocations.ContainsKey(1) && PayAllocation1 != null)
                                PayAllocations.Add(1, PayAllocation1.BusinessObject);
                            // PayAllocation1 is null for a card whose Type is not Employee, so there
                            // is nothing to set then.
                            if (PayAllocation1 != null)
                            {
                                // A single account takes the whole pay: amount 100 with Balance
                                // type.
                                PayAllocation1.AllocationAmount = 100;
                                PayAllocation1.AllocationType = AllocationType.Balance;
                            }
                            break;
                        }
                    case NumberOfAllocationAccounts.Two:
                        {
                            // remove the third allocation account 
                            if (PayAllocations.ContainsKey(3))
                                PayAllocations.Remove(3);
                            // A second allocation fetched new from the service is added to the
                            // dictionary at this step; allocation 1 is left unchanged.
                            if (!PayAllocations.ContainsKey(2) && PayAllocation2 != null)
                                PayAllocations.Add(2, PayAllocation2.BusinessObject);

                            // The second account starts at 0 as Balance.
                            PayAllocation2.AllocationAmount = 0;
                            PayAllocation2.AllocationType = AllocationType.Balance;
                            break;
                        }
                    case NumberOfAllocationAccounts.Three:
                        {
                            // Create the two and three allocation accounts if they don't exist
                            if (!PayAllocations.ContainsKey(2) && PayAllocation2 != null)
                                PayAllocations.Add(2, PayAllocation2.BusinessObject);
                            if (!PayAllocations.ContainsKey(3) && PayAllocation3 != null)
                                PayAllocations.Add(3, PayAllocation3.BusinessObject);
                            // The third account starts at 0 as Balance; the first two keep their
                            // current amounts.
                            PayAllocation3.AllocationAmount = 0;
                            PayAllocation3.AllocationType = AllocationType.Balance;
                            break;
                        }
                }
            }
        }

        private ICardService CardService
        {
            // Created from the context on every access, like the payroll service; used here only
            // to get new blank allocations.
            get { return ((IServiceCreator)Context).CreateService<ICardService>(false); }
        }
        
        /// <summary>
        /// We will return the statement text of the first pay allocation 
        /// </summary>
        public string StatementText
        {
            get 
            {
                // Empty when there is no first allocation (a card that is not an Employee) or it
                // has no banking details.
                if (PayAllocation1 == null || PayAllocation1.BankingDetails == null)
                    return string.Empty;
                return PayAllocation1.BankingDetails.Detail1; 
            }
            set 
            {
                // An unchanged value returns early; otherwise the text goes to all three
                // allocations' banking details, so the first one's text stands for all of them.
                if (PayAllocation1.BankingDetails.Detail1 == value)
                    return;
                PayAllocation1.BankingDetails.Detail1 = value;
                PayAllocation2.BankingDetails.Detail1 = value;
                PayAllocation3.BankingDetails.Detail1 = value;
            }
        }
        /// <summary>
        /// This is the first account into which the pay is targeted
        /// </summary>
        public UIEmployeePayAllocation PayAllocation1
        {
            get
            {
                // Built once and only for Employee cards; other card types get null on every read.
                if (_payAllocation1 == null && BusinessObject.Type == CardType.Employee)
                {
                    // With no key 1, a new allocation gets the full 100 as Balance but is not
                    // added to the dictionary here; the NumberOfElectronicAccounts setter adds it.
                    if (!this.BusinessObject.PayAllocations.ContainsKey(1))
                    {
                        IEmployeePayAllocation payAllocation = CardService.GetNewEmployeePayAllocation();
                        // should allcate the entire check amount in this allocation
                        payAllocation.AllocationAmount = 100;
                        payAllocation.AllocationType = AllocationType.Balance;
                        _payAllocation1 = BuildUIObject<IEmployeePayAllocation, UIEmployeePayAllocation>(payAllocation);
                    }
                    else
                        _payAllocation1 = BuildUIObject<IEmployeePayAllocation, UIEmployeePayAllocation>(BusinessObject.PayAllocations[1]);
                }
                return _payAllocation1;
            }
        }

        /// <summary>
        /// The second account allocated to by the employee. Will allow multiple accounts to be allocated to 
        /// </summary>
        public UIEmployeePayAllocation PayAllocation2
        {
            get
            {
                if (_payAllocation2 == null && BusinessObject.Type == CardType.Employee)
                {
                    // Unlike the first allocation, a new second allocation keeps the service's
                    // default amount and type.
                    if (!this.BusinessObject.PayAllocations.ContainsKey(2))
                    {
                        IEmployeePayAllocation payAllocation = CardService.GetNewEmployeePayAllocation();
                        _payAllocation2 = BuildUIObject<IEmployeePayAllocation, UIEmployeePayAllocation>(payAllocation);
                    }
                    else
                        _payAllocation2 = BuildUIObject<IEmployeePayAllocation, UIEmployeePayAllocation>(BusinessObject.PayAllocations[2]);
                }
                return _payAllocation2;
            }
        }

        /// <summary>
        /// The third account allocated to by the employee. Will allow multiple accounts to be allocated to 
        /// </summary>
        public UIEmployeePayAllocation PayAllocation3
        {
            get
            {
                if (_payAllocation3 == null && BusinessObject.Type == CardType.Employee)
                {
                    // A new third allocation also keeps the service defaults and is added to the
                    // dictionary only by the NumberOfElectronicAccounts setter.
                    if (!this.BusinessObject.PayAllocations.ContainsKey(3))
                    {
                        IEmployeePayAllocation payAllocation = CardService.GetNewEmployeePayAllocation();                        
                        _payAllocation3 = BuildUIObject<IEmployeePayAllocation, UIEmployeePayAllocation>(payAllocation);
                    }
                    else
                        _payAllocation3 = BuildUIObject<IEmployeePayAllocation, UIEmployeePayAllocation>(BusinessObject.PayAllocations[3]);
                }
                return _payAllocation3;
            }
        }
        /// <summary>
        /// Returns the IDictionary of employee pay allocations
        /// </summary>
        public IDictionary<int, IEmployeePayAllocation> PayAllocations
        {
            get
            {
                // Returns the entity's own dictionary, so Add and Remove through this property
                // change the business object directly; keys 1 to 3 match PayAllocation1 to
                // PayAllocation3.
                return BusinessObject.PayAllocations;
            }
        }

       
    }

    public class UIEmployeeList : UIEntityList< UIEmployee, IEmployee >
    {
        public UIEmployeeList() { }

        public UIEmployeeList(IEnumerable<IEmployee> employeeList)
            : base(employeeList)
        {
        }
    }
}
