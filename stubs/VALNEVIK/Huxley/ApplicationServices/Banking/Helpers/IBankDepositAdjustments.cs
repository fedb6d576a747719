// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core;
using System;
namespace VALNEVIK.Huxley.ApplicationServices.Banking.Helpers
{
    public interface IBankDepositAdjustments
    {
        int? AdjustmentsAccountId { get; set; }
        IMutableAmount FeeAmount { get; }
        int? ExpenseAccountId { get; set; }
        string FeeEventId { get; set; }
        int? FeeJobId { get; set; }
        DateTime FeeDateOccurred { get; set; }
        string FeeMemo { get; set; }
        ITaxTransaction FeeTaxTransaction { get; set; }
        int? FeeCategoryId { get; set; }
        IMutableAmount AdjustmentAmount { get; }
        int? IncomeAccountId { get; set; }
        string AdjustmentEventId { get; set; }
        int? AdjustmentJobId { get; set; }
        DateTime AdjustmentDateOccurred { get; set; }
        string AdjustmentMemo { get; set; }
        ITaxTransaction AdjustmentTaxTransaction { get; set; }
        int? AdjustmentCategoryId { get; set; }
    }
}
