/*
 * Holds an internal message constant for a connection that is not a SQL CE connection, and a pay
 * liability information class. All ten properties of that class are private auto-properties, so
 * nothing outside the class can read or set them.
 */
namespace VALNEVIK.Huxley.BusinessLayer.Core
{
    /// <summary>   The huxley string constants. </summary>
    internal class StringConstants
    {
        /// <summary> The not a SQL CE connection error. </summary>
        internal const string NotASqlCeConnectionError = "This is not a SqlCeConnection";
    }
}
namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    using VALNEVIK.Huxley.API.Enums.Payroll;
    using System;

    public class IUIPayLiabilityInformation
    {
        private int Id { get; set; }
        private string PayrollCategoryName { get; set; }
        private string EmployeeName { get; set; }
        private string SuperannuationFundName { get; set; }
        /// <summary>
        /// Decimal keeps the amount in base ten, avoiding binary floating-point rounding.
        /// </summary>
        private Decimal Amount { get; set; }
        private int CardId { get; set; }
        private int PayrollCategoryId { get; set; }
        private PayLiabilityType LiabilityType { get; set; }
        private SuperannuationType SuperannuationType { get; set; }
        private DateTime DateOccurred { get; set; }
    } 
}
