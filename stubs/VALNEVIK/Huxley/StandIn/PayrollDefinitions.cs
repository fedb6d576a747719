// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The computed members of payroll records: a payroll category reference equals another that
    /// points at the same category of the same kind, so a list of references can be asked
    /// whether it holds one; a pay history register's value is its activity and adjustment.
    /// </summary>
    public static class PayrollDefinitions
    {
        public static void Register()
        {
            Reference<IDeductionExemptPayrollCategoryRef, DeductionExemptPayrollCategoryType>();
            Reference<IEntitlementExemptPayrollCategoryRef, EntitlementExemptPayrollCategoryType>();
            Reference<IExpenseExemptPayrollCategoryRef, ExpenseExemptPayrollCategoryType>();
            Reference<ISuperannuationExemptPayrollCategoryRef, SuperExemptPayrollCategoryType>();
            Reference<IWagesExemptPayrollCategoryRef, WagesExemptPayrollCategoryType>();
            Reference<IStatePayrollTaxPayrollCategoryRef, StatePayrollTaxPayrollCategoryType>();
            Record.Define<IDecimalRegister>(nameof(IDecimalRegister.Value), (register, arguments) => BankingEvents.Amount(register.Activity.Value + register.Adjustment.Value));
        }

        private static void Reference<TRef, TType>() where TRef : class, IEquatable<TRef>
        {
            Record.Define<IEquatable<TRef>>(nameof(IEquatable<TRef>.Equals), (reference, arguments) =>
                arguments[0] is TRef other
                && Record.Get<int>(reference, "PayrollCategoryId") == Record.Get<int>(other, "PayrollCategoryId")
                && Equals(Record.Get<TType>(reference, "PayrollCategoryTypeEnum"), Record.Get<TType>(other, "PayrollCategoryTypeEnum")));
        }
    }
}
