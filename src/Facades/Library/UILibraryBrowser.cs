/*
 * A view model for a library browser dialog. It stores which library source is chosen (my
 * computer, my network or online), the chosen server, the loaded item list and the chosen item.
 * From these it works out captions, the icon key, the cursor, the OK label and which notice or
 * link the dialog shows. Each stored setter does nothing when the value has not changed; otherwise
 * it raises OnPropertyChanged and, for several properties, a dedicated event afterwards. Derived
 * values are recomputed on every read, and their DependsOn lists name the properties they read.
 * ScreenMode must be LaunchLibraryBrowser or FileOpen before LibraryItemsTitle is read for a
 * non-online library, or that getter throws.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Library
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Framework.ModelProperties;
    using VALNEVIK.Huxley.UI.Framework.Utilities;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    using Constants = VALNEVIK.Huxley.UI.Resources.Constants;
    using Languages = VALNEVIK.Huxley.UI.Resources.Languages;

    public class UILibraryBrowser : UIObject
    {
        /// <summary>
        /// Starts at default(SelectedLibrary) until a setter or one of the Is...Selected properties
        /// assigns it.
        /// </summary>
        private SelectedLibrary _selectedLibrary;
        private UILibraryServerAddress _selectedServer = null;
        private bool _versionMismatch = false;
        private bool _canConnectToLibrary = false;
        private LibraryBrowserActionParameter _screenMode;
        private bool _hasNetworkServers;
        private IList<UILibraryItem> _libraryItems;
        private UILibraryItem _defaultLibraryItemPattern;
        private UILibraryItem _selectedLibraryItem;
        private bool _isBusyLoadingLibraryItems;
        public event EventHandler SelectedLibraryChanged;
        public event EventHandler SelectedServerChanged;
        public event EventHandler HasNetworkServersChanged;
        public event EventHandler LibraryItemsUpdated;
        public event EventHandler CanConnectToLibraryChanged;
        public event EventHandler VersionMismatchChanged;

        protected virtual void OnSelectedServerChanged(EventArgs e)
        {
            // The delegate is copied to a local before the null check, so a handler that
            // unsubscribes between the check and the call cannot cause a null invocation; the
            // other On... methods follow the same pattern.
            EventHandler handler = SelectedServerChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnVersionMismatchChanged(EventArgs e)
        {
            EventHandler handler = VersionMismatchChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnCanConnectToLibraryChanged(EventArgs e)
        {
            EventHandler handler = CanConnectToLibraryChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnSelectedLibraryChanged(EventArgs args)
        {
            EventHandler handler = SelectedLibraryChanged;

            if (handler == null)
            {
                return;
            }

            handler(this, args);
        }

        protected virtual void OnHasNetworkServersChanged(EventArgs args)
        {
            EventHandler handler = HasNetworkServersChanged;

            if (handler == null)
            {
                return;
            }

            handler(this, args);
        }

        protected virtual void OnLibraryItemsUpdated(EventArgs e)
        {
            EventHandler handler = LibraryItemsUpdated;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        [DependsOn("SelectedLibrary")]
        public bool IsOnlineSelected
        {
            get
            {
                return SelectedLibrary == SelectedLibrary.Online;
            }

            // Assigning false is ignored and only true switches SelectedLibrary, so an option is
            // turned off by selecting another one, as with radio buttons.
            set
            {
                if (!value)
                {
                    return;
                }

                SelectedLibrary = SelectedLibrary.Online;
            }
        }

        [DependsOn("SelectedLibrary", "ScreenMode")]
        public bool ShowOnlineLocalCopies
        {
            get
            {
                // This does not test SelectedLibrary; it is true for an online product whenever
                // the dialog is not in LaunchLibraryBrowser mode, for example in FileOpen.
                return IsOnlineProduct && this.ScreenMode != LibraryBrowserActionParameter.LaunchLibraryBrowser;
            }
        }

        public bool IsMyComputerVisible { get; set; }

        [DependsOn("SelectedLibrary")]
        public bool IsMyComputerSelected
        {
            get
            {
                return SelectedLibrary == SelectedLibrary.MyComputer;
            }

            set
            {
                if (!value)
                {
                    return;
                }

                SelectedLibrary = SelectedLibrary.MyComputer;
            }
        }

        [DependsOn("SelectedLibrary")]
        public bool IsMyNetworkSelected
        {
            get
            {
                return SelectedLibrary == SelectedLibrary.MyNetwork;
            }

            set
            {
                if (!value)
                {
                    return;
                }

                SelectedLibrary = SelectedLibrary.MyNetwork;
            }
        }

        public SelectedLibrary SelectedLibrary
        {
            get
            {
                return _selectedLibrary;
            }

            set
            {
                // The equality guard stops repeated notifications; when the value does change, the
                // property notification fires before SelectedLibraryChanged.
                if (_selectedLibrary == value)
                {
                    return;
                }

                _selectedLibrary = value;
                OnPropertyChanged("SelectedLibrary");
                OnSelectedLibraryChanged(EventArgs.Empty);
            }
        }

        [DependsOn("SelectedLibrary")]
        public string LibraryIconKey
        {
            get
            {
                // Any SelectedLibrary value outside the three listed cases gives an empty icon
                // key.
                switch (SelectedLibrary)
                {
                    case SelectedLibrary.MyComputer:
                        return "My_Computer";
                    case SelectedLibrary.MyNetwork:
                        return "Network2";
                    case SelectedLibrary.Online:
                        return "Online";
                    default:
                        return string.Empty;
                }
            }
        }

        public UILibraryServerAddress SelectedServer
        {
            get
            {
                return _selectedServer;
            }

            set
            {
                // This is a reference comparison, so a different server instance with identical
                // content still counts as a change and raises both notifications.
                if (ReferenceEquals(_selectedServer, value))
                {
                    return;
                }

                _selectedServer = value;
                OnPropertyChanged("SelectedServer");
                OnSelectedServerChanged(EventArgs.Empty);
            }
        }

        [DependsOn("SelectedServer")]
        public UILibraryServerAddress SelectedNetworkServer
        {
            get
            {
                // The network view of the shared SelectedServer reads as null unless My Network is
                // selected, and its setter is ignored otherwise. A network list bound here
                // therefore cannot overwrite the server while another library is shown.
                return !IsMyNetworkSelected ? null : SelectedServer;
            }

            set
            {
                if (!IsMyNetworkSelected)
                {
                    return;
                }

                SelectedServer = value;
            }
        }

        [DependsOn("SelectedServer")]
        public bool HasSelectedServer
        {
            get
            {
                return SelectedServer != null;
            }
        }

        [DependsOn("SelectedLibrary")]
        public bool LibraryIsReadOnly
        {
            get
            {
                return (SelectedLibrary == SelectedLibrary.Online);
            }
        }
        
        [DependsOn("HasSelectedServer", "LibraryIsReadOnly", "CanConnectToLibrary", "SelectedLibraryItem")]
        public bool AllowAddToLibrary
        {
            get
            {
                // All five conditions must hold; the selected item's Type must also differ from
                // the enum's default value.
                return
                    HasSelectedServer &&
                    !LibraryIsReadOnly &&
                    CanConnectToLibrary &&
                    this.SelectedLibraryItem != null &&
                    this.SelectedLibraryItem.Type != default(LibraryItemType);
            }
        }

        public bool VersionMismatch
        {
            get
            {
                return _versionMismatch;
            }

            set
            {
                if (_versionMismatch == value)
                {
                    return;
                }

                _versionMismatch = value;
                OnPropertyChanged("VersionMismatch");
                OnVersionMismatchChanged(EventArgs.Empty);
            }
        }

        public bool CanConnectToLibrary
        {
            get
            {
                return _canConnectToLibrary;
            }

            set
            {
                if (_canConnectToLibrary == value)
                {
                    return;
                }

                _canConnectToLibrary = value;
                OnPropertyChanged("CanConnectToLibrary");
                OnCanConnectToLibraryChanged(EventArgs.Empty);
            }
        }

        [DependsOn("ScreenMode", "SelectedServer", "SelectedLibrary")]
        public string LibraryItemsTitle
        {
            get
            {
                // Online always gets a fixed header, with no server name and no check of
                // ScreenMode.
                if (SelectedLibrary == SelectedLibrary.Online)
                {
                    return Languages.LibraryBrowser_CompanyFilesOnline_LibraryItems_Header;
                }

                // ReSharper disable ConditionIsAlwaysTrueOrFalse
                string caption;

                switch (ScreenMode)
                {
                    case LibraryBrowserActionParameter.LaunchLibraryBrowser:
                        {
                            // The server name is trimmed and lower-cased before the suffix test.
                            // For example, "Main Library " becomes "main library", which ends with
                            // "library", so the WithoutLibrary header is chosen.
                            if (SelectedServer != null && (SelectedServer.Name.Trim().ToLower()).EndsWith("library"))
                            {
                                caption = Languages.LibraryBrowser_SelectLocation_LibraryItems_Header_WithoutLibrary;   
                            }
                            else
                            {
                                caption = Languages.LibraryBrowser_SelectLocation_LibraryItems_Header_WithLibrary;
                            }

                            break;
                        }

                    case LibraryBrowserActionParameter.FileOpen:
                        caption = Languages.LibraryBrowser_SelectFile_LibraryItems_Header;
                        break;
                    default:
                        // Any other ScreenMode makes this getter throw whenever a non-online
                        // library is selected.
                        throw new NotSupportedException();
                }
                // ReSharper restore ConditionIsAlwaysTrueOrFalse
                return SelectedServer != null ? string.Format(caption, SelectedServer.Name) : string.Empty;
            }
        }

        public LibraryBrowserActionParameter ScreenMode
        {
            get
            {
                return _screenMode;
            }

            set
            {
                if (_screenMode == value)
                {
                    return;
                }

                _screenMode = value;
                OnPropertyChanged("ScreenMode");
            }
        }

        /// <summary>
        /// Defaults to true, so ShowOnlineLocalCopies depends only on ScreenMode until this is set
        /// to false.
        /// </summary>
        private bool _isOnlineProduct = true;


        public bool IsOnlineProduct
        {
            get
            {
                return _isOnlineProduct;
            }

            set
            {
                if (_isOnlineProduct == value)
                {
                    return;
                }

                _isOnlineProduct = value;
                OnPropertyChanged("IsOnlineProduct");
            }
        }

        public bool HasNetworkServers
        {
            get
            {
                return _hasNetworkServers;
            }

            set
            {
                if (_hasNetworkServers == value)
                {
                    return;
                }

                _hasNetworkServers = value;
                OnPropertyChanged("HasNetworkServers");
                OnHasNetworkServersChanged(EventArgs.Empty);
            }
        }

        public IList<UILibraryItem> LibraryItems
        {
            get
            {
                return _libraryItems;
            }

            set
            {
                // Only assigning a different list instance raises LibraryItemsUpdated; adding or
                // removing items in the current list raises nothing.
                if (ReferenceEquals(_libraryItems, value))
                {
                    return;
                }

                _libraryItems = value;
                OnPropertyChanged("LibraryItems");
                OnLibraryItemsUpdated(EventArgs.Empty);
            }
        }

        public UILibraryItem DefaultLibraryItemPattern
        {
            get
            {
                return _defaultLibraryItemPattern;
            }

            set
            {
                if (ReferenceEquals(_defaultLibraryItemPattern, value))
                {
                    return;
                }

                _defaultLibraryItemPattern = value;
                OnPropertyChanged("DefaultLibraryItemPattern");
            }
        }

        [DependsOn("LibraryItems", "DefaultLibraryItemPattern")]
        public UILibraryItem DefaultLibraryItem
        {
            get
            {
                if (LibraryItems == null)
                {
                    return null;
                }

                UILibraryItem item = null;

                // The first item in list order whose Path equals the pattern's Path, or whose
                // ParentPath equals the pattern's ParentPath, wins. Without a match or a pattern,
                // the first item is used, and an empty list gives null.
                if (this._defaultLibraryItemPattern != null)
                {
                    item = LibraryItems.FirstOrDefault(i => i.Path == this._defaultLibraryItemPattern.Path ||
                                                            i.ParentPath == this._defaultLibraryItemPattern.ParentPath);
                }

                return item ?? LibraryItems.FirstOrDefault();
            }
        }

        public UILibraryItem SelectedLibraryItem
        {
            get
            {
                return _selectedLibraryItem;
            }

            set
            {
                if (ReferenceEquals(_selectedLibraryItem, value))
                {
                    return;
                }

                _selectedLibraryItem = value;
                OnPropertyChanged("SelectedLibraryItem");
            }
        }

        [DependsOn("SelectedLibraryItem", "ScreenMode")]
        public bool ValidLibraryItemSelected
        {
            get
            {
                // In LaunchLibraryBrowser mode any selected item is valid; FileOpen requires an
                // item of type File; every other mode gives false.
                switch (ScreenMode)
                {
                    case LibraryBrowserActionParameter.LaunchLibraryBrowser:
                        return SelectedLibraryItem != null;
                    case LibraryBrowserActionParameter.FileOpen:
                        return SelectedLibraryItem != null && SelectedLibraryItem.Type == LibraryItemType.File;
                    default:
                        return false;
                }
            }
        }

        public bool IsBusyLoadingLibraryItems
        {
            get
            {
                return _isBusyLoadingLibraryItems;
            }

            set
            {
                if (_isBusyLoadingLibraryItems == value)
                {
                    return;
                }

                _isBusyLoadingLibraryItems = value;
                OnPropertyChanged("IsBusyLoadingLibraryItems");
            }
        }
        
        [DependsOn("IsBusyLoadingLibraryItems")]
        public Cursor Cursor
        {
            get
            {
                // The wait cursor follows the loading flag, so whatever sets
                // IsBusyLoadingLibraryItems also drives the cursor.
                return IsBusyLoadingLibraryItems ? Cursors.WaitCursor : Cursors.Default;
            }
        }
     
        [DependsOn("ScreenMode")]
        public string Title
        {
            get
            {
                return ScreenMode == LibraryBrowserActionParameter.FileOpen ?
                        Languages.LibraryBrowser_SelectFile_FormCaption :
                        Languages.LibraryBrowser_SelectLocation_FormCaption;
            }
        }

        [DependsOn("ScreenMode")]
        public string OKButtonLabel
        {
            get
            {
                // The ampersand marks the following letter as the Windows Forms access key.
                return ScreenMode == LibraryBrowserActionParameter.FileOpen ? "&Open" : "&OK";
            }
        }
        
        [DependsOn("HasNetworkServers", "IsMyNetworkSelected")]
        public bool NetworkSelectedButNoServersDefined
        {
            get
            {
                return IsMyNetworkSelected && !HasNetworkServers;
            }
        }

        [DependsOn("LibraryItems")]
        public bool HasLibraryItems
        {
            get
            {
                return LibraryItems != null && LibraryItems.Any();
            }
        }

        public string UnavailableServerMessage
        {
            get
            {
                // My Computer and Online share the local-server message. My Network puts the
                // server address into its message, or an empty string when no server is chosen.
                // Any other SelectedLibrary value throws.
                if (IsMyComputerSelected ||
                    IsOnlineSelected)
                {
                    return Languages.LibraryBrowser_LocalServerUnavailable;
                }

                if (IsMyNetworkSelected)
                {
                    return string.Format(
                        Languages.NetworkMode_NetworkLibraryNotFound, 
                        SelectedServer != null ? SelectedServer.Address : "");
                }

                throw new NotSupportedException();
            }
        }

        [DependsOn(
            "NetworkSelectedButNoServersDefined", 
            "ScreenMode",
            "IsBusyLoadingLibraryItems",
            "CanConnectToLibrary",
            "IsOnlineSelected",
            "HasLibraryItems",
            "VersionMismatch")]
        public string GeneralNotificationMessage
        {
            get
            {
                // Checks run in priority order: version mismatch, loading, network with no
                // servers, no connection, and an empty online list in FileOpen; the first one that
                // applies decides the message. The version comes from the assembly of this
                // object's runtime type.
                if (VersionMismatch)
                {
                    var version = this.GetType().Assembly.GetName().Version;
                    return string.Format(Languages.OnDecoratorFault_VersionException, version.Major, version.Minor);
                }

                if (IsBusyLoadingLibraryItems)
                {
                    return Languages.LibraryBrowser_LoadingMessage;
                }

                if (NetworkSelectedButNoServersDefined)
                {
                    // The empty result keeps ShowGeneralNotification false, which
                    // ShowMessageToAddNetworkServers needs in order to show the add-servers
                    // message instead.
                    return string.Empty;
                }

                if (!CanConnectToLibrary)
                {
                    return UnavailableServerMessage;
                }
                if (ScreenMode == LibraryBrowserActionParameter.FileOpen &&
                    !HasLibraryItems && IsOnlineSelected)
                {
                    return "There are no company files in this library. ";
                }

                return string.Empty;
            }
        }

        [DependsOn("GeneralNotificationMessage")]
        public bool ShowGeneralNotification
        {
            get
            {
                return !string.IsNullOrWhiteSpace(GeneralNotificationMessage);
            }
        }

        [DependsOn("ShowGeneralNotification", "GeneralNotificationMessage")]
        public bool ShowHelpMeSetupMyNetworkLink
        {
            get
            {
                // True only for My Network when the connection failed and there is no version
                // mismatch, no loading in progress and at least one network server is defined.
                return
                    !this.VersionMismatch &&
                    !IsBusyLoadingLibraryItems &&
                    !NetworkSelectedButNoServersDefined &&
                    !CanConnectToLibrary &&
                    !IsMyComputerSelected &&
                    !IsOnlineSelected &&
                    IsMyNetworkSelected;
            }
        }

        [DependsOn("ShowGeneralNotification", "NetworkSelectedButNoServersDefined")]
        public bool ShowMessageToAddNetworkServers
        {
            get
            {
                // Shown only when My Network has no servers defined and no general notice is
                // showing at the same time.
                return NetworkSelectedButNoServersDefined && (!ShowGeneralNotification);
            }
        }

        [DependsOn("ShowGeneralNotification", "HasLibraryItems", "IsBusyLoadingLibraryItems", "CanConnectToLibrary", "NetworkSelectedButNoServersDefined", "ScreenMode")]
        public bool ShowHasNoLibraryItemsMessage
        {
            get
            {
                // The empty-list message also appears when My Computer holds only the sample file.
                // It never appears in LaunchLibraryBrowser mode, while loading, or while a general
                // notice is shown.
                return CanConnectToLibrary &&
                       (!IsBusyLoadingLibraryItems) &&
                       !ShowGeneralNotification &&
                       ((!HasLibraryItems) || MyComputerHasOnlySampleFiles) &&
                       !NetworkSelectedButNoServersDefined &&
                       ScreenMode != LibraryBrowserActionParameter.LaunchLibraryBrowser;
            }
        }

        [DependsOn("LibraryItems", "IsMyComputerSelected")]
        public bool MyComputerHasOnlySampleFiles
        {
            get
            {
                // A null list counts as sample-only, and All over an empty sequence is true, so a
                // list with folders but no File items also counts. For example, {folder, sample
                // file} gives true; adding a file with any other name gives false. Names are
                // compared ignoring case.
                return IsMyComputerSelected &&
                       (this.LibraryItems == null ||
                       this.LibraryItems.Where(t => t.Type == LibraryItemType.File).All(t => string.Equals(t.Name, Constants.Welcome_SampleFileName, StringComparison.InvariantCultureIgnoreCase)));
            }
        } 
    }
}
