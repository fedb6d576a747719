/*
 * Attribute that marks which clone targets a member takes part in, and in what order. It stores
 * one CloneTypes value, and ToEvent, ToQuote, ToOrder and ToReceiveItem each test that value
 * against All, their single target and the pair values containing that target. The two subclasses
 * only forward to the base constructor, giving distinct attribute types.
 */
using System;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public class CloneTag : Attribute
    {
        /// <summary>
        /// Leaving order out gives int.MaxValue, the largest value an int can hold.
        /// </summary>
        public CloneTag(CloneTypes tag, int order = int.MaxValue)
        {
            this.cloneTypes = tag;
            this.order = order;
        }

        private CloneTypes cloneTypes;
        public bool ToEvent
        {
            get
            {
                // For example, EventQuote makes ToEvent and ToQuote true, and ToOrder and
                // ToReceiveItem false.
                if (this.cloneTypes == CloneTypes.All || this.cloneTypes == CloneTypes.Event || this.cloneTypes == CloneTypes.EventOrder || this.cloneTypes == CloneTypes.EventQuote)
                {
                    return true;
                }

                return false;
            }
        }

        public bool ToQuote
        {
            get
            {
                if (this.cloneTypes == CloneTypes.All || this.cloneTypes == CloneTypes.Quote || this.cloneTypes == CloneTypes.EventQuote || this.cloneTypes == CloneTypes.QuoteOrder)
                {
                    return true;
                }

                return false;
            }
        }

        public bool ToOrder
        {
            get
            {
                // QuoteOrder is included here as well as in ToQuote, so one tag can mark both
                // targets.
                if (this.cloneTypes == CloneTypes.All || this.cloneTypes == CloneTypes.Order || this.cloneTypes == CloneTypes.EventOrder || this.cloneTypes == CloneTypes.QuoteOrder)
                {
                    return true;
                }

                return false;
            }
        }

        public bool ToReceiveItem
        {
            get
            {
                // No pair value names received items, so only All and ReceiveItem include them.
                if (this.cloneTypes == CloneTypes.All || this.cloneTypes == CloneTypes.ReceiveItem)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The lower the order the higher the order when cloning
        /// </summary>
        public int order;
    }

}
namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public class EnterSalesCloneTag : CloneTag
    {
        public EnterSalesCloneTag(CloneTypes tag, int order = int.MaxValue) : base(tag, order)
        {
            //Nothing to do here
        }
    }

}
namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public class EnterPurchasesCloneTag : CloneTag
    {
        public EnterPurchasesCloneTag(CloneTypes tag, int order = int.MaxValue) : base(tag, order)
        {
            //Nothing to do here
        }
    }

}
