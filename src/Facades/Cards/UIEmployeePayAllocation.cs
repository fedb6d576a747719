/*
 * Wraps one employee pay allocation for the UI. Amount and type pass straight through to the
 * entity, and the banking details are wrapped on first read and cached. A rule that the amount
 * must not be negative is added to the inherited UI rules.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UIEmployeePayAllocation : UIEntity<IEmployeePayAllocation>
    {
        /// <summary>
        /// Cached banking details wrapper; replaced by the BankingDetails setter.
        /// </summary>
        private UIBankingDetails _bankingDetails;
        
        public UIEmployeePayAllocation(IEmployeePayAllocation employeePayAllocation)
            : base(employeePayAllocation)
        {
        }
        
        /// <summary>
        /// The payment type set for the employee allocation
        /// </summary>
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

        /// <summary>
        /// The decimal amount which is to be allocated to the account
        /// </summary>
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

        /// <summary>
        /// The attribute ties this property to the entity property name BankingDetails.
        /// </summary>
        [BusinessEntityPropertyMapping("BankingDetails")]
        public UIBankingDetails BankingDetails
        {
            get
            {
                // Built on first read only; a later change to the entity's BankingDetails made
                // some other way than through this setter is not reflected by the cached wrapper.
                if (_bankingDetails == null)
                {
                    _bankingDetails = BuildUIObject<IBankingDetails, UIBankingDetails>(BusinessObject.BankingDetails);
                }

                return _bankingDetails;
            }
            set
            {
                // The entity and the cached wrapper are both replaced; a null value will throw.
                BusinessObject.BankingDetails = value.BusinessObject;
                _bankingDetails = value;
            }
        }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // Base rules are copied and a null result counts as no rules, so the returned list is
            // never null and always ends with the amount rule.
            var extendedUIRules = base.ExtendUIRules(uiRules);
            var rules = new List<IUIBusinessRuleDescriptor>();

            if (extendedUIRules != null)
            {
                rules.AddRange(extendedUIRules);
            }

            // Applies to the AllocationAmount property with one default RuleParameter; the 0 given
            // to allocations 2 and 3 and the 100 given to allocation 1 both pass it.
            var allocationAmountRule = new UIBusinessRuleDescriptor(GetType(), "AllocationAmount", "CommonBusinessRules.DecimalNotNegative", "CommonBusinessRules.DecimalNotNegative",
                                                                                                  new List<RuleParameter>() { new RuleParameter() });

            rules.Add(allocationAmountRule);

            return rules;
        }        
        
    }

    public class UIEmployeePayAllocationList : UIEntityList<UIEmployeePayAllocation, IEmployeePayAllocation>
    {
        public UIEmployeePayAllocationList() { }

        public UIEmployeePayAllocationList(IEnumerable<IEmployeePayAllocation> employeeAllocationPay)
            : base(employeeAllocationPay)
        {
        }
    }
}
