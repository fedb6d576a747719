/*
 * Wraps an employee's per-category payroll register record for the UI. It exposes the record's
 * identifying fields, a lazily built list of register wrappers and the payroll category the record
 * refers to. Register totals are read by position: the code treats the list as twelve slots, with
 * fiscal quarters mapped to slots 0–2, 3–5, 6–8 and 9–11. PayHistoryPeriod chooses which slots the
 * filtered total sums and which single slot a write to that total adjusts. The category wrapper is
 * resolved once from PayrollCategoryType and PayrollCategoryId through the service for that type.
 * Static helpers map category types to group and logical sort orders, and map a category wrapper
 * back to its type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{

    /// <summary>
    /// UIEmployeePayrollCategoryRegisters class
    /// </summary>
    public class UIEmployeePayrollCategoryRegisters : UIEntity<IEmployeePayrollCategoryRegisters>
    {

        /// <summary>
        /// Creates a UIEmployeePayrollCategoryRegisters instance
        /// </summary>
        public UIEmployeePayrollCategoryRegisters(IEmployeePayrollCategoryRegisters employeePayrollCategoryRegisters) :
            base(employeePayrollCategoryRegisters)
        {
        }

        /// <summary>
        /// WageType
        /// </summary>
        public int? WageType
        {
            get { return BusinessObject.WageType; }
            set { BusinessObject.WageType = value; }
        }

        /// <summary>
        /// EmployeePayrollDetailsId
        /// </summary>
        public int EmployeePayrollDetailsId
        {
            get { return BusinessObject.EmployeePayrollDetailsId; }
        }

        /// <summary>
        /// PayrollCategoryId
        /// </summary>
        public int PayrollCategoryId
        {
            get { return BusinessObject.PayrollCategoryId; }
        }

        /// <summary>
        /// Type of the Payroll Category.
        /// </summary>
        public PayrollCategoryType PayrollCategoryType
        {
            get { return BusinessObject.PayrollCategoryType; }
        }

        /// <summary>
        /// Year
        /// </summary>
        public int Year
        {
            get { return BusinessObject.Year; }
        }

        /* Plugin Begin */

        private IList<UIDecimalRegister> _registers;

        /// <summary>
        /// List of Registers
        /// </summary>
        public IList<UIDecimalRegister> Registers
        {
            get
            {
                // Built on first access and then cached, so later changes to
                // BusinessObject.Registers do not reach this list. Every reader, including both
                // total calculations and the filtered-total setter, works on the same wrapper
                // instances.
                if (_registers == null)
                {
                    _registers = new List<UIDecimalRegister>();
                    foreach (var register in BusinessObject.Registers)
                    {
                        // Registers are wrapped and added in the business object's own order, and
                        // the slot arithmetic below depends on that order.
                        var entityRegister = BuildUIObject<IDecimalRegister, UIDecimalRegister>(register);
                        entityRegister.SetContext(this.Context);
                        _registers.Add(entityRegister);
                    }
                }

                return _registers;
            }
        }

        private UIPayrollCategory _payrollCategory;

        /// <summary>
        /// Payroll Category Description
        /// </summary>
        public string PayrollCategoryDescription
        {
            get
            {
                // Empty when PayrollCategory resolves to null, which happens for any category type
                // the PayrollCategory switch does not handle.
                return PayrollCategory != null ? PayrollCategory.Description : string.Empty;
            }
        }

        /// <summary>
        /// Amount
        /// </summary>
        public decimal TotalRegistersAmountFiltered
        {
            get
            {
                return TotalFilteredRegistersAmount();
            }
            // Writing a new filtered total changes only one register. The changed slot is the
            // first slot of the selected quarter, slot 0 for fiscal year to date, or the period's
            // own slot otherwise, and it absorbs the difference between the new value and what the
            // other filtered slots hold.
            set
            {
                int index;
                switch (PayHistoryPeriod)
                {
                    case PayrollReportPeriod.FiscalYearQuarter1:
                        index = 0;
                        break;
                    case PayrollReportPeriod.FiscalYearQuarter2:
                        index = 3;
                        break;
                    case PayrollReportPeriod.FiscalYearQuarter3:
                        index = 6;
                        break;
                    case PayrollReportPeriod.FiscalYearQuarter4:
                        index = 9;
                        break;
                    // For fiscal year to date the whole difference goes into slot 0, while the
                    // other eleven slots keep their amounts.
                    case PayrollReportPeriod.FiscalYearToDate:
                        index = 0;
                        break;
                    default:
                        // Any other period is cast to int and used directly as the slot index,
                        // matching the single-slot case in TotalFilteredRegistersAmount.
                        index = (int)PayHistoryPeriod;
                        break;
                }

                // Example for FiscalYearQuarter2 with slots 3, 4 and 5 holding 100, 200 and 300:
                // the filtered total is 600 and the amount outside slot 3 is 500. Setting 900 then
                // stores 400 in slot 3, so the filtered total reads back as 900.
                var amountExceptCurrentPayrollReportPeriod = TotalFilteredRegistersAmount() - Registers.ElementAt(index).TotalAmount;
                Registers.ElementAt(index).TotalAmount = value - amountExceptCurrentPayrollReportPeriod;
            }
        }

        /// <summary>
        /// PayHistoryPeriod
        /// </summary>
        public PayrollReportPeriod PayHistoryPeriod { get; set; }
        /// <summary>
        /// Payroll Category
        /// </summary>
        public UIPayrollCategory PayrollCategory
        {
            get
            {
                // Resolved once and cached. For a type not listed below, the field stays null, so
                // the switch runs again on every later read and the property keeps returning null.
                if (_payrollCategory == null)
                {
                    switch (this.PayrollCategoryType)
                    {
                        //Deductions
                        case PayrollCategoryType.Deduction:
                            // Each branch looks the category up by PayrollCategoryId through the
                            // service for its type and wraps the result in the matching UI class.
                            // HourlyWages uses the wages service and interface.
                            _payrollCategory =
                                this.BuildUIObject
                                    <IIntDeductionPayrollCategoryService,
                                        IDeductionPayrollCategory,
                                        PayrollCategories.UIDeductionPayrollCategory>(this.PayrollCategoryId);
                            break;

                        //Entitlements
                        case PayrollCategoryType.Entitlement:
                            _payrollCategory =
                                this.BuildUIObject
                                    <IIntEntitlementPayrollCategoryService,
                                        IEntitlementPayrollCategory,
                                        PayrollCategories.UIEntitlementPayrollCategory>(this.PayrollCategoryId);
                            break;

                        //Expences
                        case PayrollCategoryType.Expense:
                            _payrollCategory =
                                this.BuildUIObject
                                    <IIntExpensePayrollCategoryService,
                                        IExpensePayrollCategory,
                                        PayrollCategories.UIExpensePayrollCategory>(this.PayrollCategoryId);
                            break;

                        //Hourly Wages
                        case PayrollCategoryType.HourlyWages:
                            _payrollCategory =
                                this.BuildUIObject
                                    <IIntWagesPayrollCategoryService,
                                        IWagesPayrollCategory,
                                        PayrollCategories.UIHourlyWagesPayrollCategory>(this.PayrollCategoryId);
                            break;

                        //Taxes
                        case PayrollCategoryType.Tax:
                            _payrollCategory =
                                this.BuildUIObject<IIntTaxPayrollCategoryService,
                                        ITaxPayrollCategory,
                                        PayrollCategories.UITaxesPayrollCategory>(this.PayrollCategoryId);
                            break;

                        //Superannuation Amount
                        case PayrollCategoryType.SuperannuationExpense:
                            _payrollCategory =
                                this.BuildUIObject
                                    <IIntSuperannuationExpensePayrollCategoryService,
                                        ISuperannuationExpensePayrollCategory,
                                        PayrollCategories.UISuperannuationExpensePayrollCategory>(
                                        this.PayrollCategoryId);
                            break;

                        //Superannuation Deduction After Tax
                        case PayrollCategoryType.SuperannuationDeductionAfterTax:
                            _payrollCategory =
                                this.BuildUIObject
                                    <IIntSuperannuationDeductionAfterTaxPayrollCategoryService,
                                        ISuperannuationDeductionAfterTaxPayrollCategory,
                                        PayrollCategories.UISuperannuationDeductionAfterTaxPayrollCategory>(
                                        this.PayrollCategoryId);
                            break;

                        //Superannuation Deduction Before Tax
                        case PayrollCategoryType.SuperannuationDeductionBeforeTax:
                            _payrollCategory =
                                this.BuildUIObject
                                    <IIntSuperannuationDeductionBeforeTaxPayrollCategoryService,
                                        ISuperannuationDeductionBeforeTaxPayrollCategory,
                                        PayrollCategories.UISuperannuationDeductionBeforeTaxPayrollCategory>(
                                        this.PayrollCategoryId);
                            break;
                    }
                }

                return _payrollCategory;
            }
        }

        /// <summary>
        /// Sums the slots selected by PayHistoryPeriod: three consecutive slots for a fiscal
        /// quarter, all twelve for fiscal year to date, and otherwise the single slot whose index
        /// is the period's integer value. ElementAt throws ArgumentOutOfRangeException if Registers
        /// holds fewer entries than the highest slot requested.
        /// </summary>
        private decimal TotalFilteredRegistersAmount()
        {
            var indexes = new List<int>();

            switch (PayHistoryPeriod) 
            {
                case PayrollReportPeriod.FiscalYearQuarter1:
                    indexes.Add(0);
                    indexes.Add(1);
                    indexes.Add(2);
                    break;
                case PayrollReportPeriod.FiscalYearQuarter2:
                    indexes.Add(3);
                    indexes.Add(4);
                    indexes.Add(5);
                    break;
                case PayrollReportPeriod.FiscalYearQuarter3:
                    indexes.Add(6);
                    indexes.Add(7);
                    indexes.Add(8);
                    break;
                case PayrollReportPeriod.FiscalYearQuarter4:
                    indexes.Add(9);
                    indexes.Add(10);
                    indexes.Add(11);
                    break;
                case PayrollReportPeriod.FiscalYearToDate:
                    indexes.Add(0);
                    indexes.Add(1);
                    indexes.Add(2);
                    indexes.Add(3);
                    indexes.Add(4);
                    indexes.Add(5);
                    indexes.Add(6);
                    indexes.Add(7);
                    indexes.Add(8);
                    indexes.Add(9);
                    indexes.Add(10);
                    indexes.Add(11);
                    break;
                default:
                    indexes.Add((int)PayHistoryPeriod);
                    break;
            }

            decimal amountTotal = 0;
            foreach (var idx in indexes)
            {
                amountTotal += Registers.ElementAt(idx).TotalAmount;
            }

            return amountTotal;
        }

        /// <summary>
        /// Total Registers Amount
        /// </summary>
        /// <returns></returns>
        public decimal TotalRegistersAmount()
        {
            // Sums slots 0 through 11 regardless of PayHistoryPeriod, so Registers must hold at
            // least twelve entries. Any entries beyond the twelfth are ignored.
            decimal total = 0;
            for (int i = 0; i <= 11; i++)
            {
                total += Registers.ElementAt(i).TotalAmount;
            }
            return total;
        }

        /// <summary>
        /// GroupLabel
        /// </summary>
        public virtual string GroupLabel
        {
            get
            {
                // The labels line up with GetGroupingOrder: Entitlement is group 2, Expense and
                // SuperannuationExpense are group 3, and every other type falls into the default
                // group 1.
                if (PayrollCategoryType == PayrollCategoryType.Entitlement)
                {
                    return Languages.StandardPay_Group_Entitlements;
                }
                
                if (PayrollCategoryType == PayrollCategoryType.Expense || PayrollCategoryType == PayrollCategoryType.SuperannuationExpense)
                {
                    return Languages.StandardPay_Group_Expenses;
                }

                return Languages.StandardPay_Group_Default;
            }
        }

        /// <summary>
        /// Ordering the Group
        /// </summary>
        public virtual int GroupOrder
        {
            get
            {
                // Delegates to the static helper, so ordering by instance and ordering by type
                // alone give the same value.
                return GetGroupingOrder(PayrollCategoryType);
            }
        }

        /// <summary>
        /// Ordering the Logical order
        /// </summary>
        public virtual int LogicalOrder
        {
            get
            {
                return GetLogicalOrder(PayrollCategoryType);
            }
        }

        /// <summary>
        /// Gets the grouping order of of the payroll category
        /// </summary>
        /// <param name="payrollCategoryType">the type</param>
        /// <returns></returns>
        public static int GetGroupingOrder(PayrollCategoryType payrollCategoryType)
        {
            int result = 0;

            // Expense and SuperannuationExpense share the highest value, 3, and Entitlement gets
            // 2. Every other type, including types not named here, gets 1.
            if (payrollCategoryType == PayrollCategoryType.Expense  || payrollCategoryType == PayrollCategoryType.SuperannuationExpense)
            {
                result = 3;
            }
            else if (payrollCategoryType == PayrollCategoryType.Entitlement)
            {
                result = 2;
            }
            else
            {
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// Gets the logical order of of the payroll category
        /// </summary>
        /// <param name="payrollCategoryType">the type</param>
        /// <returns></returns>
        public static int GetLogicalOrder(PayrollCategoryType payrollCategoryType)
        {
            int result = 0;

            // Both superannuation deduction types return 3, so they tie with each other. Any type
            // not listed returns 0, below HourlyWages' 1.
            switch (payrollCategoryType)
            {
                case PayrollCategoryType.HourlyWages:
                    result = 1;
                    break;
                case PayrollCategoryType.Deduction:
                    result = 2;
                    break;
                case PayrollCategoryType.SuperannuationDeductionAfterTax:
                    result = 3;
                    break;
                case PayrollCategoryType.SuperannuationDeductionBeforeTax:
                    result = 3;
                    break;
                case PayrollCategoryType.Tax:
                    result = 4;
                    break;
                case PayrollCategoryType.Entitlement:
                    result = 5;
                    break;
                case PayrollCategoryType.Expense:
                    result = 6;
                    break;
                case PayrollCategoryType.SuperannuationExpense:
                    result = 7;
                    break;
                default:
                    result = 0;
                    break;
            }

            return result;
        }
        /* Plugin End */

        public static PayrollCategoryType GetPayrollCategoryType(PayrollCategories.UIPayrollCategoryBase uiPayrollCategory)
        {
            // HourlyWages is the starting value, so a null argument or a wrapper of any class not
            // tested below is reported as HourlyWages. The checks are the reverse of the
            // PayrollCategory switch. Because they use is, an instance of a derived class is
            // matched by the first branch whose class it inherits.
            var payrollCategoryType = PayrollCategoryType.HourlyWages;
            
            if (uiPayrollCategory is PayrollCategories.UIHourlyWagesPayrollCategory)
            {
                payrollCategoryType = PayrollCategoryType.HourlyWages;
            }
            else if (uiPayrollCategory is PayrollCategories.UIDeductionPayrollCategory)
            {
                payrollCategoryType = PayrollCategoryType.Deduction;
            }
            else if (uiPayrollCategory is PayrollCategories.UISuperannuationDeductionAfterTaxPayrollCategory)
            {
                payrollCategoryType = PayrollCategoryType.SuperannuationDeductionAfterTax;
            }
            else if (uiPayrollCategory is PayrollCategories.UISuperannuationDeductionBeforeTaxPayrollCategory)
            {
                payrollCategoryType = PayrollCategoryType.SuperannuationDeductionBeforeTax;
            }
            else if (uiPayrollCategory is PayrollCategories.UITaxesPayrollCategory)
            {
                payrollCategoryType = PayrollCategoryType.Tax;
            }
            else if (uiPayrollCategory is PayrollCategories.UIEntitlementPayrollCategory)
            {
                payrollCategoryType = PayrollCategoryType.Entitlement;
            }
            else if (uiPayrollCategory is PayrollCategories.UIExpensePayrollCategory)
            {
                payrollCategoryType = PayrollCategoryType.Expense;
            }
            else if (uiPayrollCategory is PayrollCategories.UISuperannuationExpensePayrollCategory)
            {
                payrollCategoryType = PayrollCategoryType.SuperannuationExpense;
            }

            return payrollCategoryType;
        }
    }
}
