using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// This is the interface for the LinkExistingBillContext which holds all
    /// the methods that interact with the context which holds all 
    /// the methods that interact with the Services and returns Service Container Objects
    /// It is inherited by UILinkExistingBillContext
    /// </summary>
    public interface ILinkExistingBillContext : IUIContainerBusinessContext<ILinkExistingBillContainer>
    {
        /// <summary>
        /// Gets the purchase events.
        /// </summary>
        /// <returns></returns>
        ILinkExistingBillContainer GetPurchaseEvents(IGetPurchaseEventsFilter filter);

        /// <summary>
        /// Links the document to an existing bill. The bool reports whether the link was made, so
        /// callers must check it because no validation results are returned.
        /// </summary>
        bool LinkDocument(ILinkedDocument document);
    }
}
