namespace VALNEVIK.Huxley.UI.Model.Facades.InTray
{
    #region

    using System.Collections.Generic;
    using System.Linq;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    #endregion

    /// <summary>
    /// The ui document list.
    /// </summary>
    public class UIDocumentList : UIEntityList<UIDocument, IDocument>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UIDocumentList"/> class.
        /// </summary>
        public UIDocumentList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UIDocumentList"/> class.
        /// </summary>
        /// <param name="docList">
        /// The doc list.
        /// </param>
        public UIDocumentList(IEnumerable<IDocument> docList)
            : base(docList)
        {
        }
        #endregion

        /// <summary>
        /// Removes the document.
        /// </summary>
        /// <param name="documentId">The document id.</param>
        public void RemoveDocument(string documentId)
        {
            // Matching is by DocumentId; when several share it, only the first is removed.
            var document = this.FirstOrDefault(a => a.DocumentId == documentId); // get the document we want to remove

            if (document != null)
            {
                // The index is found by a second pass because RemoveItem takes a position, not an
                // item.
                var i = -1;
                foreach (var item in this)
                {
                    i++;
                    if (item.DocumentId == document.DocumentId)
                    {
                        break;
                    }
                }

                // The document was found above, so the loop always breaks at a valid index.
                if (i >= 0)
                {
                    this.RemoveItem(i);
                }
            }
        }
    }
}
