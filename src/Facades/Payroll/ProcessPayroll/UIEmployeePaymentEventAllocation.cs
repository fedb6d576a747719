/*
 * UI wrapper for one payment allocation of an employee payment event. The amount, type, calculated
 * amount and banking details pass through to the business object, and the banking details are also
 * held as a cached UIBankingDetails. Clone copies another allocation's values into this one and
 * sets IsEmpty according to whether the source held anything. ExtendUIRules adds a minimum-value
 * rule on AllocationAmount to the inherited UI rules.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    public class UIEmployeePaymentEventAllocation : UIEntity<IEmployeePaymentEventAllocation>
    {
        private UIBankingDetails _bankingDetails;
        
        /// <summary>
        /// Starts true; after that it changes only through Clone or when a caller sets it.
        /// </summary>
        private bool _isEmpty = true;
        
        public UIEmployeePaymentEventAllocation(IEmployeePaymentEventAllocation employeePaymentEventAllocation)
            : base(employeePaymentEventAllocation)
        {
        }

        /// <summary>
        /// The setter raises the IsEmpty change notification every time, even when the value does
        /// not change.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return _isEmpty;
            }
            set
            {
                _isEmpty = value;
                InvokeUIPropertyChanged("IsEmpty");
            }
        }

        /// <summary>
        /// The two secondary validation mappings point at each other, tying AllocationType and
        /// AllocationAmount together for validation.
        /// </summary>
        [SecondaryValidationPropertyMapping("AllocationAmount")]
        public AllocationType AllocationType 
        {
            get
            {
                return BusinessObject.AllocationType; 
            }
            set
            {
                BusinessObject.AllocationType = value;
            }
        }

        [SecondaryValidationPropertyMapping("AllocationType")]
        public decimal AllocationAmount 
        { 
            get
            {
                return BusinessObject.AllocationAmount; 
            }
            set
            {
                BusinessObject.AllocationAmount = value;
            }
        }
        
        public decimal CalculatedAmount 
        {
            get
            {
                return BusinessObject.CalculatedAmount; 
            }
            set
            {
                BusinessObject.CalculatedAmount = value;
            }
        }

        [BusinessEntityPropertyMapping("BankingDetails")]
        public UIBankingDetails BankingDetails
        {
            // Built once from the business object's banking details and cached; the setter updates
            // both the business object and this cache.
            get
            {
                if (_bankingDetails == null)
                {
                    _bankingDetails = BuildUIObject<IBankingDetails, UIBankingDetails>(BusinessObject.BankingDetails);
                }

                return _bankingDetails;
            }
            set
            {
                BusinessObject.BankingDetails = value.BusinessObject;
                _bankingDetails = value;
            }
        }

        /// <summary>
        /// A null source leaves this allocation unchanged, IsEmpty included. Banking fields are
        /// written one by one into this object's own BankingDetails, which is built on first use,
        /// rather than taking over the source's UIBankingDetails object.
        /// </summary>
        public void Clone(UIEmployeePaymentEventAllocation source)
        {
            if (source == null)
            {
                return;
            }

            AllocationAmount = source.AllocationAmount;
            CalculatedAmount = source.CalculatedAmount;
            AllocationType = source.AllocationType;
            BankingDetails.AccountName = source.BankingDetails.AccountName;
            BankingDetails.ABAAccountNumber = source.BankingDetails.ABAAccountNumber;
            BankingDetails.AccountNumber = source.BankingDetails.AccountNumber;
            BankingDetails.BankNumber = source.BankingDetails.BankNumber;
            BankingDetails.Detail1 = source.BankingDetails.Detail1;
            BankingDetails.Detail2 = source.BankingDetails.Detail2;
            BankingDetails.Detail3 = source.BankingDetails.Detail3;

            // IsEmpty is true only when every copied value is blank: both amounts 0, type Nothing,
            // and all seven banking strings null or empty. For example, a source with only
            // AccountName set marks this allocation as not empty.
            if (source.AllocationAmount == 0
                && source.CalculatedAmount == 0
                && source.AllocationType == AllocationType.Nothing
                && string.IsNullOrEmpty(source.BankingDetails.AccountName)
                && string.IsNullOrEmpty(source.BankingDetails.ABAAccountNumber)
                && string.IsNullOrEmpty(source.BankingDetails.AccountNumber)
                && string.IsNullOrEmpty(source.BankingDetails.BankNumber)
                && string.IsNullOrEmpty(source.BankingDetails.Detail1)
                && string.IsNullOrEmpty(source.BankingDetails.Detail2)
                && string.IsNullOrEmpty(source.BankingDetails.Detail3))
            {
                this.IsEmpty = true;
            }
            else
            {
                this.IsEmpty = false;
            }
        }
       
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            List<IUIBusinessRuleDescriptor> rules = new List<IUIBusinessRuleDescriptor>();

            // Adds CommonBusinessRules.DecimalMinValue on AllocationAmount with the minimum given
            // as "0.00"; it is appended after the rules returned by the base.
            rules.Add(
                new UIBusinessRuleDescriptor(
                    GetType(),
                    "AllocationAmount",
                    "CommonBusinessRules.DecimalMinValue",
                    "CommonBusinessRules.DecimalMinValue",
                    new List<RuleParameter>()
                    {
                        new RuleParameter()
                        {
                            Name = string.Empty,
                            Value = "0.00"
                        }
                    }));

            return base.ExtendUIRules(uiRules).Concat(rules);
        }
    }
}
