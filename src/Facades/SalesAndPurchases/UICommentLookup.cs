/*
 * Lightweight comment row from a lookup list that exposes the Id and Description and, through
 * GetUIEntityFromLookup, loads the full UIComment for that Id via the comment service.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UICommentLookup : UIObject<ICommentLookup>, IDomainObjectLookup
    {
        private UIComment domainObject;

        public UICommentLookup(ICommentLookup obj)
            : base(obj)
        {
        }

        #region Properties

        public string Description
        {
            get
            {
                return BusinessObject.Description;
            }
        }

        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }

        #endregion

        public override int? GetIdentity()
        {
            return Id;
        }

        public IUIEntity GetUIEntityFromLookup()
        {
            // Built on the first call and cached, so repeated calls return the same UIComment
            // instead of loading it again.
            return domainObject ?? (domainObject = BuildUIObject<IIntCommentService, IComment, UIComment>(BusinessObject.Id));
        }
    }
}
