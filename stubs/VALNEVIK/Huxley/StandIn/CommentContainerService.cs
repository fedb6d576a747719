// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The comments offered on sales and purchases.
    /// </summary>
    public class CommentContainerService : DescriptionRecordContainerService<ICommentContainer, IComment, ICommentSummary>, ICommentContainerService
    {
        public CommentContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override SetType Set => SetType.CommentItem;

        protected override ICommentContainer NewContainer(IComment record, IList<ICommentSummary> summaries)
        {
            return new CommentContainer { Comment = record, Comments = summaries };
        }

        protected override IComment RecordOf(ICommentContainer container)
        {
            return container.Comment;
        }
    }
}
