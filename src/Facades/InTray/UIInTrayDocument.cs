/*
 * Wraps in-tray documents from the business layer for display, passing most properties straight
 * through. It also keeps a list type that can drop a document by its DocumentId. Each wrapper
 * takes a process-wide sequence number as its identity, assigned lazily on first use. Each wrapper
 * also caches a display thumbnail that falls back to the source image until it is replaced.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Entities;
using System.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Facades.InTray
{
    public class UIInTrayDocument : UIEntity<IInTrayDocument>
    {
		public UIInTrayDocument(IInTrayDocument doc)
            : base(doc)
        {            
        }

		public string Name
        {
            get { return this.BusinessObject.Name; }
            set { this.BusinessObject.Name = value; }
        }
		
		public Image SourceImage
        {
            get
            {
                return this.BusinessObject.SourceImage;
            }
		
			set
			{
                // Clear out the display thumbnail if the SourceImage is updated.
                _displayThumbnailImage = null;
                this.BusinessObject.SourceImage = value;
			}
        }

        /// <summary>
        ///   This image is the image we display on the UI.
        /// </summary>
	    private Image _displayThumbnailImage;
        public Image DisplayThumbnailImage
        {
            // A null cache is filled from SourceImage on read. Because setting SourceImage clears
            // the cache, the next read picks up the new image, but no binding notification is
            // raised for that change.
            get
            {
                if (_displayThumbnailImage == null)
                {
                    _displayThumbnailImage = SourceImage;
                }
                return _displayThumbnailImage;
            }
            set
            {
                _displayThumbnailImage = value;
                InvokeBindingPropertyChanged("DisplayThumbnailImage");
            }
        }

		public string FileName
        {
            get { return this.BusinessObject.FileName; }
            set { this.BusinessObject.FileName = value; }
        }
		
		public string Status
        {
            get { return this.BusinessObject.Status; }
            set { this.BusinessObject.Status = value; }
        }
		
		public string DocumentId
        {
            get { return this.BusinessObject.DocumentId; }
            set { this.BusinessObject.DocumentId = value; }
        }

        public string HasOcrData
        {
            // The result is the text Yes or No rather than a bool, and depends only on whether
            // OcrData is null.
            get { return (this.BusinessObject.OcrData != null) ? "Yes" : "No"; }
        }
		
		public DateTime ReceivedOn
        {
            get { return this.BusinessObject.ReceivedOn; }
            set { this.BusinessObject.ReceivedOn = value; }
        }

        public IInTrayDocumentOcrData OcrData
        {
            get
            {
                return BusinessObject.OcrData;
            }
            set
            {
                BusinessObject.OcrData = value;
            }
        }

        /// <summary>
        /// Shared by every instance and starting at 0, so the first id handed out is 1.
        /// </summary>
        static int _uniqueId;

        private int? _id;

        public override int? GetIdentity()
        {
            return Id;
        }

        /// <summary>
        /// The id is drawn on first read, not at construction. Documents read in the order C, A, B
        /// therefore get 1, 2 and 3 respectively, and each keeps its number afterwards.
        /// </summary>
        public int? Id
        {
            get
            {
                if (!_id.HasValue)
                {
                    _id = GetUniqueId();
                }
                return _id;
            }
        }

	    private static int GetUniqueId()
	    {
            _uniqueId++;
	        return _uniqueId;
	    }
    }

    public class UIInTrayDocumentList : UIEntityList<UIInTrayDocument, IInTrayDocument>
    {
	    public UIInTrayDocumentList()
	    {
	    }

		public UIInTrayDocumentList(IEnumerable<IInTrayDocument> docList)
        : base(docList)
	    {
	    }

        /// <summary>
        /// Finds the first document with the given id, then scans again for its position. When
        /// nothing matches, including on an empty list, the list is left unchanged.
        /// </summary>
        public void RemoveDocument(string documentId)
        {
           var uiDoctoRemove = (from doc in this where doc.DocumentId == documentId select doc).FirstOrDefault();
            if (uiDoctoRemove != null)
            {
                // Counting starts at -1 so that i ends at the zero-based index of the first item
                // with that DocumentId; for example, a match third in the list gives 2.
                int i = -1;
                foreach (var uiDoc in this)
                {
                    i++;
                    if (uiDoc.DocumentId == uiDoctoRemove.DocumentId)
                    {
                        break;
                    }
                }

                if (i >= 0)
                {
                    RemoveItem(i);
                }
            }
        }
    }
}
