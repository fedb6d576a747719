namespace VALNEVIK.Huxley.UI.Model.Facades.InTray
{
    #region

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using VALNEVIK.Huxley.API.Enums;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Utilities;

    using VALNEVIK.Huxley.UI.Framework.ModelProperties;

    #endregion

    /// <summary>
    /// The new document.
    /// </summary>
    [Serializable]
    public class NewDocument : INotifyPropertyChanged
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NewDocument"/> class.
        /// </summary>
        /// <param name="initialState">
        /// The initial state.
        /// </param>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="sourceFile">
        /// The source file.
        /// </param>
        /// <param name="productProfile">
        /// The product Profile.
        /// </param>
        public NewDocument(NewDocumentState initialState, string fileName, byte[] sourceFile, IUIProductProfile productProfile)
        {
            // Id always stays Guid.Empty; no member of this class assigns any other value.
            this.Id = Guid.Empty;
            this.DocumentState = initialState;
            this.FileName = fileName;
            this.SourceFile = sourceFile;
            this.ProductProfile = productProfile;
        }
        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets Id.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        ///     Gets FileName.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        ///     Gets SourceFile.
        /// </summary>
        public byte[] SourceFile { get; private set; }

        private NewDocumentState _documentState;
        /// <summary>
        ///     Gets or sets DocumentState.
        /// </summary>
        public NewDocumentState DocumentState
        {
            get { return this._documentState; }
            set
            {
                this._documentState = value;
                this.RaisePropertyChanged("DocumentState");
            }
        }

        /// <summary>
        /// A private auto-property used as a backing store, so change notification is raised only
        /// through the public setter.
        /// </summary>
        private Image _documentStateImage { get; set; }

        /// <summary>
        /// Gets or sets DocumentStateImage.
        /// </summary>
        public Image DocumentStateImage
        {
            get 
            {
                return this._documentStateImage; 
            }
            
            set
            {
                this._documentStateImage = value;
                this.RaisePropertyChanged("DocumentStateImage");
            }
        }

        /// <summary>
        /// Gets DocumentStateText from DocumentState.
        /// </summary>
        [DependsOn("DocumentState")]
        public string DocumentStateText
        {
            // Recomputed on every read; DependsOn ties its refresh to DocumentState changes.
            get { return this.DocumentState.GetLocalisedText(this.ProductProfile); }
        }

        /// <summary>
        /// Gets FileNameText.
        /// </summary>
        public string FileNameText
        {
            get
            {
                // Shows only the name part of a full path; null or empty gives an empty string.
                if (!string.IsNullOrEmpty(this.FileName))
                {
                    var fileName = Path.GetFileName(this.FileName);
                    return fileName;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets ProductProfile.
        /// </summary>
        public IUIProductProfile ProductProfile { get; private set; }
        #endregion

        #region Public Events

        /// <summary>
        ///     The property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises an event to update the UI anytime an inTray document is changed.
        /// </summary>
        /// <param name="caller">
        /// The caller.
        /// </param>
        private void RaisePropertyChanged(string caller)
        {
            // Unsubscribed handlers make the event null, so it is checked before raising.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }
        }
        #endregion
    }
}
