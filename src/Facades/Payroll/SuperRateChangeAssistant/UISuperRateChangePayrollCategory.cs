/*
 * Checkable row for the super rate change assistant, wrapping a superannuation expense payroll
 * category. When the business object is injected at construction, SetNewRate proposes a new rate.
 * An old CalculationBasisPercentage of exactly 0.09 or 0.0925 gets a NewRate of 0.095 and the row
 * is pre-checked. Any other old rate leaves NewRate null and the row unchecked.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.SuperRateChangeAssistant
{
    public class UISuperRateChangePayrollCategory : UIObject<ISuperannuationExpensePayrollCategory>, IUICheckable
    {
        public static readonly decimal SuperannuationGuaranteePre2014Rate = 0.09M;
        public static readonly decimal SuperannuationGuarantee2014Rate = 0.0925M;
        public static readonly decimal SuperannuationGuarantee2015Rate = 0.095M;

        public UISuperRateChangePayrollCategory(ISuperannuationExpensePayrollCategory superannuationPayrollCategory)
        {
            this.InjectBusinessObject(superannuationPayrollCategory);
        }

        /// <summary>
        /// The comparison is exact on decimals: 0.0925 matches, 0.093 does not, and a rate already
        /// at 0.095 is left alone.
        /// </summary>
        private void SetNewRate()
        {
            // Check if the old rate is any of the following values:
            // 9%, 9.25%
            var doesOldRateExistInOldValues = new List<decimal>()
                {
                    SuperannuationGuaranteePre2014Rate,
                    SuperannuationGuarantee2014Rate,
                }.Contains(this.OldRate);

            if (!doesOldRateExistInOldValues)
            {
                return;
            }

            this.NewRate = SuperannuationGuarantee2015Rate;
            this.Checked = true;
        }

        /// <summary>
        /// Null unless SetNewRate found a matching old rate.
        /// </summary>
        public decimal? NewRate { get; set; }

        public string Name
        {
            get { return BusinessObject.Description; }
        }
        
        public decimal OldRate
        {
            get { return BusinessObject.CalculationBasisPercentage; }
        }

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public bool Checked
        {
           get; set;
        }

        public bool ReadOnly
        {
            get; set;
        }

        /// <summary>
        /// This is the private overload the constructor resolves to. It runs SetNewRate right after
        /// injection, so the proposed rate is based only on the rate at construction.
        /// </summary>
        private void InjectBusinessObject(ISuperannuationExpensePayrollCategory superannuationPayrollCategory)
        {
            base.InjectBusinessObject(superannuationPayrollCategory);
            this.SetNewRate();
        }
    }
}
