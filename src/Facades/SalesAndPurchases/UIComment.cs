/*
 * Wraps a comment entity for editing, passing Description reads and writes straight to the
 * IComment, and provides a UI list type of such wrappers built from a sequence of IComment.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    using System.Collections.Generic;

    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UIComment : UIEntity<IComment>
    {
        public UIComment(IComment comment)
            : base(comment)
        {
        }

        #region Properties
        [BusinessEntityPropertyMapping("Description")]
        public string Description
        {
            get
            {
                return BusinessObject.Description;
            }
            set
            {
                BusinessObject.Description = value;
            }
        }
        #endregion
    }

    public class UICommentList : UIEntityList<UIComment, IComment>
    {
        /// <summary>
        /// Creates the list without a source sequence.
        /// </summary>
        public UICommentList() { }

        public UICommentList(IEnumerable<IComment> commentList)
            : base(commentList)
        {
        }
    }
}
