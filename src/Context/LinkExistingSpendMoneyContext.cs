/*
 * Loads payment events so a document can be linked to an existing spend-money payment, and links
 * the document through the container service. GetPaymentEvents fetches through InvokeContainerGet
 * with the cache state and filter, then returns the held container or throws when there is none.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.ApplicationServices.Container;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Framework.Exception;


    public class LinkExistingSpendMoneyContext :
        Base.UIContextBusinessContainer<ILinkExistingPaymentContainer, ILinkExistingPaymentContainerService>, ILinkExistingSpendMoneyContext
    {
        public LinkExistingSpendMoneyContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public ILinkExistingPaymentContainer GetPaymentEvents(IGetPaymentEventsFilter filter)
        {
            InvokeContainerGet(() => ContainerService.GetPaymentEvents(GetCacheState(), filter));

            ILinkExistingPaymentContainer paymentContainer = GetContainerObject();
            if (paymentContainer != null)
            {
                return paymentContainer;
            }

            // A missing container becomes a HuxleyUIException with ContainerCannotGetObject
            // instead of a null return.
            throw new HuxleyUIException(UIExceptionCode.ContainerCannotGetObject);
        }
        
        public bool LinkDocument(ILinkedDocument document)
        {
            // A null document returns false without reaching the service.
            return document != null && ContainerService.LinkDocument(document);
        }
    }
}
