namespace VALNEVIK.Huxley.UI.Model.Facades.InTray
{
    #region Using Directives

    using System;
    using System.Drawing;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    #endregion

    /// <summary>
    /// The ui document.
    /// </summary>
    public class UIDocument : UIEntity<IDocument>
    {
        #region Private Fields

        private Image displayThumbnailImage;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UIDocument"/> class.
        /// </summary>
        /// <param name="doc">
        /// The doc.
        /// </param>
        public UIDocument(IDocument doc)
            : base(doc)
        {
        }
        #endregion

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name
        {
            get
            {
                return this.BusinessObject.Name;
            }

            set
            {
                this.BusinessObject.Name = value;
            }
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets SourceImage.
        /// </summary>
        public Image SourceImage
        {
            get
            {
                return this.BusinessObject.SourceImage;
            }

            set
            {
                // The cached thumbnail is cleared first so the next read picks up the new source
                // image.
                this.displayThumbnailImage = null; // clear out the cached display image
                this.BusinessObject.SourceImage = value;
            }
        }

        /// <summary>
        /// Gets or sets DisplayThumbnailImage.
        /// </summary>
        public Image DisplayThumbnailImage
        {
            get
            {
                // Falls back to the source image itself and caches it; a null source is retried on
                // each read.
                return this.displayThumbnailImage ?? (this.displayThumbnailImage = this.SourceImage);
            }

            set
            {
                this.displayThumbnailImage = value;
                // Only this setter raises a binding notification; changing SourceImage does not.
                this.InvokeBindingPropertyChanged("DisplayThumbnailImage");
            }
        }

        /// <summary>
        /// Gets or sets FileName.
        /// </summary>
        public string FileName
        {
            get
            {
                return this.BusinessObject.FileName;
            }

            set
            {
                this.BusinessObject.FileName = value;
            }
        }

        /// <summary>
        /// Gets or sets Status.
        /// </summary>
        public string Status
        {
            get
            {
                return this.BusinessObject.Status;
            }

            set
            {
                this.BusinessObject.Status = value;
            }
        }

        /// <summary>
        /// Gets or sets DocumentId.
        /// </summary>
        public string DocumentId
        {
            get
            {
                return this.BusinessObject.DocumentId;
            }

            set
            {
                this.BusinessObject.DocumentId = value;
            }
        }

        /// <summary>
        /// Gets HasOcrData.
        /// </summary>
        public string HasOcrData
        {
            get
            {
                // Reports the presence of in-tray data as the literal strings "Yes" or "No", not
                // localised.
                return this.BusinessObject.InTrayData != null ? "Yes" : "No";
            }
        }

        /// <summary>
        /// Gets or sets ReceivedOn.
        /// </summary>
        public DateTime ReceivedOn
        {
            get
            {
                return this.BusinessObject.ReceivedOn;
            }

            set
            {
                this.BusinessObject.ReceivedOn = value;
            }
        }

        /// <summary>
        /// Gets or sets the OcrData.
        /// </summary>
        public IInTrayDocumentData OcrData
        {
            get { return this.BusinessObject.InTrayData; }
            set { this.BusinessObject.InTrayData = value; }
        }

        /// <summary>
        /// Gets or sets the AttachmentId.
        /// </summary>
        public string AttachmentId
        {
            get { return this.BusinessObject.AttachmentId; }
            set { this.BusinessObject.AttachmentId = value; }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The get identity.
        /// </summary>
        /// <returns>
        /// The <see cref="Nullable"/>.
        /// </returns>
        public override int? GetIdentity()
        {
            // Identity is the per-process counter, not a stored key, so it differs between
            // sessions.
            return this.Id;
        }
        #endregion

        #region Fields

        private int? _id;
        /// <summary>
        /// Shared by every UIDocument in the process and incremented without locking.
        /// </summary>
        private static int _uniqueId;

        #endregion

        #region Properties

        /// <summary>
        /// The Id
        /// </summary>
        public int? Id
        {
            // Assigned on first read, so numbering follows the order in which Ids are read, not
            // creation order: the first document read gets 1.
            get { return this._id ?? (this._id = GetUniqueId()); }
        }

        #endregion

        /// <summary>
        /// Gets a unique Id to be used to distinguish InTray Documents in lists etc
        /// It doesn't actually do an DB lookup etc to ensure it's a unique Id but simply increments the total
        /// number of InTray documents created within this Context
        /// </summary>
        /// <returns>unique Id</returns>
        private static int GetUniqueId()
        {
            return ++_uniqueId;
        }
    }
}
