/*
 * Loads purchase events so a document can be linked to an existing bill, and links the document
 * through the container service. GetPurchaseEvents fetches through InvokeContainerGet with the
 * cache state and filter, then returns the held container or throws when there is none.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.API.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Framework.Exception;
    using VALNEVIK.Huxley.API.Entities;

    public class LinkExistingBillContext : 
        Base.UIContextBusinessContainer<ILinkExistingBillContainer, ILinkExistingBillContainerService>,
        ILinkExistingBillContext
    {
        public LinkExistingBillContext(IUICompanyFile cf) : base(cf)
        {
        }

        public ILinkExistingBillContainer GetPurchaseEvents(IGetPurchaseEventsFilter filter)
        {
            InvokeContainerGet(() => ContainerService.GetPurchaseEvents(GetCacheState(), filter));

            ILinkExistingBillContainer bill = GetContainerObject();
            if (bill != null)
            {
                return bill;
            }

            // A missing container is turned into a HuxleyUIException with
            // ContainerCannotGetObject, so this method never returns null.
            throw new HuxleyUIException(UIExceptionCode.ContainerCannotGetObject);
        }

        public bool LinkDocument(ILinkedDocument document)
        {
            // A null document short-circuits to false without calling the service.
            return document != null && ContainerService.LinkDocument(document);
        }
    }
}
