using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// This is the interface for the LinkExistingSpendMoneyContext which holds all
    /// the methods that interact with the context which holds all 
    /// the methods that interact with the Services and returns Service Container Objects
    /// It is inherited by UILinkExistingSpendMoneyContext
    /// </summary>
    public interface ILinkExistingSpendMoneyContext : IUIContainerBusinessContext<ILinkExistingPaymentContainer>
    {
        /// <summary>
        /// Gets the payment events.
        /// </summary>
        /// <returns></returns>
        ILinkExistingPaymentContainer GetPaymentEvents(IGetPaymentEventsFilter filter);

        /// <summary>
        /// Links the document to an existing spend money payment. The bool reports whether the link
        /// was made, so callers must check it because no validation results are returned.
        /// </summary>
        bool LinkDocument(ILinkedDocument document);
    }
}
