// Business-layer stand-in.
using VALNEVIK.Huxley.API.BankFeeds;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    public class BankFeedRuleAllocationEntity : IBankFeedRuleAllocation
    {
        /// <summary>
        /// The stored allocation type, as its number.
        /// </summary>
        public int AllocationType { get; set; }
        BankFeedRuleAllocationType IBankFeedRuleAllocation.AllocationType { get { return (BankFeedRuleAllocationType)AllocationType; } set { AllocationType = (int)value; } }
        public decimal AllocationValue { get; set; }
        public int? TaxCodeId { get; set; }
        public int LineNumber { get; set; }
        public bool TaxInclusive { get; set; }
        public int AccountId { get; set; }
        public int? JobId { get; set; }
        public int Id { get; set; }
        public bool IsNew { get { return Id == 0; } }
    }
}
