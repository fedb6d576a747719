/*
 * Holds the UI list of rule allocation lines and decides the default values given to each new line
 * added to it.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.BankFeeds
{
    using System.Collections.Generic;
    using System.Linq;
    using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
    using VALNEVIK.Huxley.API.BankFeeds;
    using VALNEVIK.Huxley.UI.Model.Facades.Banking;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UIBankFeedRuleAllocationList : UIEntityList<UIBankFeedRuleAllocation, IBankFeedRuleAllocation>
    {
        public UIBankFeedRuleAllocationList()
        {
        }

        public UIBankFeedRuleAllocationList(IList<IBankFeedRuleAllocation> bankFeedRuleAllocation)
            : base(bankFeedRuleAllocation)
        {
        }

        /// <summary>
        /// A new line is numbered one past the current highest and is tax inclusive with no tax
        /// code. The first line takes 100 percent. A later line takes the percentage left over, or
        /// becomes a zero amount line if no percentage line exists.
        /// </summary>
        protected override IBankFeedRuleAllocation GetNewBusinessObject()
        {
            // Max rather than Count, so numbers left with gaps after removals still yield a new
            // number that no line already has.
            var lineNumber = this.Count > 0 ? this.Max(a => a.LineNumber) : 0;
            decimal allocationValue = 100M;
            int allocationType = (int)BankFeedRuleAllocationType.Percentage;
            if (lineNumber > 0)
            {
                if (this.Where(a => a.AllocationType == BankFeedRuleAllocationType.Percentage).ToList().Any())
                {
                    allocationValue = 100M - this.Where(a => a.AllocationType == BankFeedRuleAllocationType.Percentage).Sum(a => a.AllocationValue);
                }
                else
                {
                    allocationValue = 0M;
                    allocationType = (int)BankFeedRuleAllocationType.Amount;
                }
            }

            return new BankFeedRuleAllocationEntity { AllocationType = allocationType, AllocationValue = allocationValue, TaxCodeId = null, LineNumber = lineNumber + 1, TaxInclusive = true };
        }
    }
}
