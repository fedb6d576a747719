/*
 * Holds a document newly added to the in tray as a bindable UI object, with its file name, its raw
 * bytes and its processing state. Setting DocumentState or DocumentStateImage raises
 * PropertyChanged. DocumentStateText declares a dependency on DocumentState so bindings can
 * refresh it as well. The product profile supplies the localised state text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.InTray
{
    [Serializable]
    public class NewInTrayDocument : INotifyPropertyChanged
    {
        NewDocumentState _documentState;

        public NewInTrayDocument(NewDocumentState initialState, string fileName, byte[] sourceFile, IUIProductProfile productProfile)
        {   
            // Id starts as Guid.Empty, and its private setter means only this class can change it.
            Id = Guid.Empty;
            // This goes through the property setter, so it already raises PropertyChanged,
            // although no handler can be attached yet during construction.
            DocumentState = initialState;
            FileName = fileName;
            SourceFile = sourceFile;
            ProductProfile = productProfile;
        }

        public Guid Id { get; private set; }

        public string FileName { get; private set; }

        public byte[] SourceFile { get; private set; }
        
        public NewDocumentState DocumentState
        {
            get { return _documentState; }
            set
            {             
                _documentState = value;
                RaisePropertyChanged("DocumentState");
            }
        }

        /// <summary>
        /// Private backing store for DocumentStateImage, declared as an auto-property rather than a
        /// field.
        /// </summary>
        Image _documentStateImage { get; set; }
        public Image DocumentStateImage
        {
            get { return _documentStateImage; }
            set
            {
                _documentStateImage = value;
                RaisePropertyChanged("DocumentStateImage");
            }
        }

        /// <summary>
        /// No event is raised for this property directly. Its refresh is tied to DocumentState
        /// changes through the DependsOn attribute.
        /// </summary>
        [DependsOn("DocumentState")]
        public string DocumentStateText
        {
            get
            {
                return DocumentState.GetLocalisedText(ProductProfile);
            }
        }

        public string FileNameText
        {
            get
            {
                // Any directory part is stripped, so C:\scans\bill.pdf displays as bill.pdf. A
                // null or empty FileName yields an empty string.
                if (!string.IsNullOrEmpty(FileName))
                {
                    return Path.GetFileName(FileName);
                }
                return string.Empty;
            }
        }

        public IUIProductProfile ProductProfile { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The argument is the property name reported to subscribers. When nothing is subscribed,
        /// no event is raised.
        /// </summary>
        void RaisePropertyChanged(string caller)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }
        }
    }
}
