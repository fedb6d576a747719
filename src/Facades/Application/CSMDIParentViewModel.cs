namespace VALNEVIK.Huxley.UI.Model.Facades.Application
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using VALNEVIK.Huxley.API.Configuration;
    using VALNEVIK.Huxley.Utilities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Framework.ModelProperties;
    using VALNEVIK.Huxley.UI.Framework.Utilities;
    using VALNEVIK.Huxley.UI.Model.Context;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Resources;

    /// <summary>
    /// The CS MDI parent view model.
    /// </summary>
    public class CSMDIParentViewModel : UIObject
    {
        #region Fields

        // ReSharper disable once InconsistentNaming
        private readonly IUIViewPresenter _viewPresenter;

        // ReSharper disable once InconsistentNaming
        private readonly IUIApplication _uiApplication;

        // ReSharper disable once InconsistentNaming
        private IUICompanyFile _companyFile;

        // ReSharper disable once InconsistentNaming
        private string _companyFileDisplayName;

        // ReSharper disable once InconsistentNaming
        private bool _diagnosticMode;

        // ReSharper disable once InconsistentNaming
        private bool _isTutorial;

        // ReSharper disable once InconsistentNaming
        private string _statusBarText;

        // ReSharper disable once InconsistentNaming
        private string _statusBarSignedInText;

        // ReSharper disable once InconsistentNaming
        private bool _openImportAssistApplication;

        // ReSharper disable once InconsistentNaming
        private bool _uploadCompanyFileMenuVisible = false;

        // ReSharper disable once InconsistentNaming
        private bool _uploadCompanyFileMenuEnabled = false;

        // ReSharper disable once InconsistentNaming
        private bool _isChangeSerialNumberAvailable = false;

        // ReSharper disable once InconsistentNaming
        private bool _loggedIntoCloud = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CSMDIParentViewModel" /> class.
        /// </summary>
        /// <param name="viewPresenter">
        /// The view Presenter.
        /// </param>
        /// <param name="uiApplication">
        /// The ui Application.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when <paramref name="viewPresenter" /> or <paramref name="uiApplication" /> is null./>
        /// </exception>
        public CSMDIParentViewModel(IUIViewPresenter viewPresenter, IUIApplication uiApplication)
        {
            if (viewPresenter == null)
            {
                throw new ArgumentNullException(nameof(viewPresenter));
            }

            if (uiApplication == null)
            {
                throw new ArgumentNullException(nameof(uiApplication));
            }

            this._viewPresenter = viewPresenter;
            this._uiApplication = uiApplication;

            // Picks up whatever company file is already active before listening for changes, so a
            // window opened with a file in place shows it at once.
            this.UseActiveCompanyFile();
            // Later switches of the active company file rerun the same logic through
            // ActiveCompanyFileChanged.
            this._viewPresenter.ActiveCompanyFileChanged += this.ActiveCompanyFileChanged;
        }

        #endregion

        #region Public Methods and Operators

        // ReSharper disable once InconsistentNaming
        private void ActiveCompanyFileChanged(object sender, EventArgs e)
        {
            this.UseActiveCompanyFile();
        }

        private void UseActiveCompanyFile()
        {
            // Goes through the property setter so LicenceChanged is wired and the CompanyFile
            // change is raised; a null active file clears the current one.
            this.CompanyFile = this._viewPresenter.ActiveCompanyFile;
            if (this.CompanyFile == null)
            {
                return;
            }

            // Removing before adding keeps exactly one Closed handler when the same file becomes
            // active again, so CompanyFile_Closed runs once per close.
            this.CompanyFile.Closed -= this.CompanyFile_Closed;
            this.CompanyFile.Closed += this.CompanyFile_Closed;
        }

        // ReSharper disable once InconsistentNaming
        private void CompanyFile_Closed(object sender, EventArgs e)
        {
            // The caption name is cleared first so it goes blank even when CompanyFile is already
            // null.
            this.CompanyFileDisplayName = string.Empty;

            if (this.CompanyFile == null)
            {
                return;
            }

            // Detaches from the closed file before dropping the reference, so a later close of
            // that object no longer reaches this view model.
            this.CompanyFile.Closed -= this.CompanyFile_Closed;
            // Going through the setter raises the CompanyFile change, so HasOpenCompanyFile and
            // the menu flags that depend on it refresh to their no-file values.
            this.CompanyFile = null;
        }

        private void OnCompanyFileLicenceChanged(object sender, EventArgs e)
        {
            // Licence flags can change while the same file stays open, so the setter's equality
            // check would never re-raise these; they are raised here by name.
            this.OnPropertyChanged(nameof(this.AllowActivation));
            this.OnPropertyChanged(nameof(this.AllowConfirmation));
        }

        /// <summary>
        /// Force a refresh of the properties that could be null - for CF files being migrated.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability", 
            "CA1506:AvoidExcessiveClassCoupling", 
            Justification = "This is required because of the UI decorators that are present on the view.")]
        public void ForceRefresh()
        {
            // Raising CompanyFile again forces every property marked DependsOn CompanyFile to be
            // re-read even though the reference is unchanged.
            this.OnPropertyChanged(nameof(this.CompanyFile));
            // CompanyFileType depends on CompanyFile as well, but is raised directly so its
            // bindings refresh without waiting on that chain.
            this.OnPropertyChanged(nameof(this.CompanyFileType));
        }

        #endregion

        #region Public Properties

        public bool ShowProviderInAppTitle { get; set; }

        public bool ShowVersionInAppTitle { get; set; }

        public bool ShowRegionInAppTitle { get; set; }

        /// <summary>
        /// Gets or sets CompanyFile.
        /// </summary>
        public IUICompanyFile CompanyFile
        {
            get => this._companyFile;
            set
            {
                // Reference equality guard: setting the same file again neither raises a change
                // nor attaches LicenceChanged a second time.
                if (this._companyFile == value)
                {
                    return;
                }

                this._companyFile = value;

                // Only the incoming file gets a LicenceChanged handler; the setter itself never
                // removes one from the outgoing file.
                if (this._companyFile != null)
                {
                    this._companyFile.LicenceChanged += this.OnCompanyFileLicenceChanged;
                }

                this.OnPropertyChanged("CompanyFile");
            }
        }

        /// <summary>
        /// Gets a value indicating whether has open company file.
        /// </summary>
        [DependsOn("CompanyFile")]
        public bool HasOpenCompanyFile => this.CompanyFile != null;

        /// <summary>
        /// Gets or sets CompanyFileDisplayName.
        /// </summary>
        public string CompanyFileDisplayName
        {
            get => this._companyFileDisplayName;
            set
            {
                if (this._companyFileDisplayName == value)
                {
                    return;
                }

                this._companyFileDisplayName = value;
                this.OnPropertyChanged("CompanyFileDisplayName");
            }
        }

        /// <summary>
        /// Gets or sets DiagnosticMode.
        /// </summary>
        public bool DiagnosticMode
        {
            get => this._diagnosticMode;
            set
            {
                if (this._diagnosticMode == value)
                {
                    return;
                }

                this._diagnosticMode = value;
                this.OnPropertyChanged("DiagnosticMode");
            }
        }

        /// <summary>
        /// Gets a value indicating whether allow change product level.
        /// </summary>
        [DependsOn("HasOpenCompanyFile")]
        public bool AllowChangeProductLevel =>
            this.HasOpenCompanyFile
            && (this.CompanyFile.ProductProfile.ProductCode != UIProductProfile.HighestReleasedProductCode)
            && !this.CompanyFile.Licence.IsReadOnly;

        /// <summary>
        /// Gets ProductText.
        /// </summary>
        [DependsOn("CompanyFile")]
        public string ProductText
        {
            get
            {
                // Read before any branch, but only used when ShowRegionInAppTitle is set.
                IUIProductProfile productProfile = this._viewPresenter.ProductProfile;

                string productText = string.Empty;

                // The pieces are joined in a fixed order: provider, product name, version, region,
                // each separated by a single space.
                if (this.ShowProviderInAppTitle)
                {
                    productText = string.Concat(Languages.Application_Provider, " ");
                }

                productText += Languages.ProductName;

                if (this.ShowVersionInAppTitle)
                {
                    // A new context is taken just for the version and disposed straight after.
                    using (var mdIParentContext = this.GetContext())
                    {
                        var version = mdIParentContext.Version.ToString();
                        productText += string.Concat(" ", version);
                    }
                }

                if (this.ShowRegionInAppTitle)
                {
                    ComplianceRegion complianceRegion = productProfile.ComplianceRegion;
                    productText += string.Concat(" ", complianceRegion.ToString());
                }

                return productText;
            }
        }

        /// <summary>
        /// Gets ApplicationCaption.
        /// </summary>
        [DependsOn("CompanyFileDisplayName")] [DependsOn("DiagnosticMode")] [DependsOn("ProductText")]
        public string ApplicationCaption
        {
            get
            {
                string caption = this.CompanyFileDisplayName;

                // With no display name, in-process or network connections fall back to the
                // database name; every other case shows the product text alone.
                if ((this.CompanyFile != null)
                    && string.IsNullOrEmpty(caption)
                    && (this.CompanyFile.Connection != null)
                    && this.CompanyFile.Connection.IsForInProcOrNetworkMode)
                {
                    caption = this.CompanyFile.Connection.Database;
                }

                // The tutorial flag is cached on the field from the licence, so a file with no
                // licence keeps whatever value a previous read left behind.
                if ((this.CompanyFile != null) && (this.CompanyFile.Licence != null))
                {
                    this._isTutorial = this.CompanyFile.Licence.IsTutorialFile;
                }

                // Example: caption "Clearwater" and product text "P" give "Clearwater - P"; an
                // empty caption gives just "P".
                var applicationCaption = string.IsNullOrEmpty(caption) ? this.ProductText : caption + " - " + this.ProductText;

                // With no file open the cached tutorial flag is reset so the education suffix
                // cannot outlive a closed file.
                if (this.CompanyFile == null)
                {
                    this._isTutorial = false;
                }

                if (this._isTutorial)
                {
                    // The suffix is appended directly with no separator, so any spacing must come
                    // from the resource string.
                    applicationCaption += Languages.MDIParentForm_EducationFile_Title;
                }

                if (this.DiagnosticMode)
                {
                    // Diagnostic mode always goes last, after the tutorial suffix.
                    applicationCaption += " ( Diagnostic Mode )";
                }

                return applicationCaption;
            }
        }

        /// <summary>
        /// Gets AboutApplicationMenuText.
        /// </summary>
        [DependsOn("ProductText")]
        public string AboutApplicationMenuText => "About " + this.ProductText;

        /// <summary>
        /// Gets or sets StatusBarText.
        /// </summary>
        public string StatusBarText
        {
            get => this._statusBarText;
            set
            {
                if (this._statusBarText == value)
                {
                    return;
                }

                this._statusBarText = value;
                this.OnPropertyChanged("StatusBarText");
            }
        }

        /// <summary>
        /// Gets or sets StatusBarSignedInText.
        /// </summary>
        public string StatusBarSignedInText
        {
            get => this._statusBarSignedInText;
            set
            {
                if (this._statusBarSignedInText == value)
                {
                    return;
                }

                this._statusBarSignedInText = value;
                this.OnPropertyChanged("StatusBarSignedInText");
            }
        }

        /// <summary>
        /// Gets a value indicating whether featureIncomplete.
        /// </summary>
        public bool FeatureIncomplete => false;

        /// <summary>
        /// Activity List Panel "Accounts" should be expanded if the user is show the entries
        /// from Accounts - that is, the JournalTransactions type is Accounts.
        /// </summary>
        public object TransactionJournalAccountsEntityInfoParameters => new object[]
            {JournalTransactions.Accounts};

        /// <summary>
        /// Activity List Panel "Banking" should be expanded if the user is show the entries
        /// from Banking - that is, the JournalTransactions type is Banking.
        /// </summary>
        public object TransactionJournalBankingEntityInfoParameters => new object[]
            {JournalTransactions.Banking};

        /// <summary>
        /// Activity List Panel "Sales" should be expanded if the user is show the entries
        /// from Sales - that is, the JournalTransactions type is Sales.
        /// </summary>
        public object TransactionJournalSalesEntityInfoParameters => new object[]
            {JournalTransactions.Sales};

        /// <summary>
        /// Activity List Panel "Payroll" should be expanded if the user is show the entries
        /// from Payroll - that is, the JournalTransactions type is Payroll.
        /// </summary>
        public object TransactionJournalPayrollEntityInfoParameters => new object[]
            {JournalTransactions.Payroll};

        /// <summary>
        /// Activity List Panel "Inventory" should be expanded if the user is show the entries
        /// from Inventory - that is, the JournalTransactions type is Inventory.
        /// </summary>
        public object TransactionJournalInventoryEntityInfoParameters => new object[]
            {JournalTransactions.Inventory};

        /// <summary>
        /// Activity List Panel "Purchases" should be expanded if the user is show the entries
        /// from Purchases - that is, the JournalTransactions type is Purchases.
        /// </summary>
        public object TransactionJournalPurchasesEntityInfoParameters => new object[]
            {JournalTransactions.Purchases};

        /// <summary>
        /// Command Centre "Accounts" should be expanded if the user is show the forms
        /// from Accounts - that is, the CommandCentreTabType is Accounts.
        /// </summary>
        public object CommandCentreAccountsLaunchEntityInfoParameters => new object[]
            { CommandCentreTabType.Accounts };

        /// <summary>
        /// Command Centre "Banking" should be expanded if the user is show the forms
        /// from Banking - that is, the CommandCentreTabType is Banking.
        /// </summary>
        public object CommandCentreBankingLaunchEntityInfoParameters => new object[]
            { CommandCentreTabType.Banking };

        /// <summary>
        /// Command Centre "Sales" should be expanded if the user is show the forms
        /// from Sales - that is, the CommandCentreTabType is Sales.
        /// </summary>
        public object CommandCentreSalesLaunchEntityInfoParameters => new object[]
            {CommandCentreTabType.Sales};

        /// <summary>
        /// Command Centre "TimeBilling" should be expanded if the user is show the forms
        /// from TimeBilling - that is, the CommandCentreTabType is TimeBilling.
        /// </summary>
        public object CommandCentreTimeBillingLaunchEntityInfoParameters => new object[]
            {CommandCentreTabType.TimeBilling};

        /// <summary>
        /// Command Centre "Purchases" should be expanded if the user is show the forms
        /// from Purchases - that is, the CommandCentreTabType is Purchases.
        /// </summary>
        public object CommandCentrePurchasesLaunchEntityInfoParameters => new object[]
            {CommandCentreTabType.Purchases};

        /// <summary>
        /// Command Centre "Payroll" should be expanded if the user is show the forms
        /// from Payroll - that is, the CommandCentreTabType is Payroll.
        /// </summary>
        public object CommandCentrePayrollLaunchEntityInfoParameters => new object[]
            {CommandCentreTabType.Payroll};

        /// <summary>
        /// Command Centre "Inventory" should be expanded if the user is show the forms
        /// from Inventory - that is, the CommandCentreTabType is Inventory.
        /// </summary>
        public object CommandCentreInventoryLaunchEntityInfoParameters => new object[]
            {CommandCentreTabType.Inventory};

        /// <summary>
        /// Command Centre "CardFile" should be expanded if the user is show the forms
        /// from CardFile - that is, the CommandCentreTabType is CardFile.
        /// </summary>
        public object CommandCentreCardFileLaunchEntityInfoParameters => new object[]
            { CommandCentreTabType.CardFile };

        /// <summary>
        /// ToDoList "Accounts" should be expanded if the user is show the tasks
        /// from Accounts - that is, the ToDoListType is Banking.
        /// </summary>
        public object TodoListAccountLaunchEntityInfoParameters => new object[]
            {ToDoListType.Banking};

        /// <summary>
        /// ToDoList "Banking" should be expanded if the user is show the tasks
        /// from Banking - that is, the ToDoListType is Banking.
        /// </summary>
        public object TodoListBankingLaunchEntityInfoParameters => new object[]
            {ToDoListType.Banking};

        /// <summary>
        /// ToDoList "Sales" should be expanded if the user is show the tasks
        /// from Sales - that is, the ToDoListType is Sales and Time.
        /// </summary>
        public object TodoListSalesLaunchEntityInfoParameters => new object[]
            {ToDoListType.SalesTime};

        /// <summary>
        /// ToDoList "TimeBilling" should be expanded if the user is show the tasks
        /// from TimeBilling - that is, the ToDoListType is Sales and Time.
        /// </summary>
        public object TodoListTimeBillingLaunchEntityInfoParameters => new object[]
            {ToDoListType.SalesTime};

        /// <summary>
        /// ToDoList "Purchases" should be expanded if the user is show the tasks
        /// from Purchases - that is, the ToDoListType is Purchases.
        /// </summary>
        public object TodoListPurchasesLaunchEntityInfoParameters => new object[]
            {ToDoListType.Purchases};

        /// <summary>
        /// ToDoList "Payroll" should be expanded if the user is show the tasks
        /// from Payroll - that is, the ToDoListType is Purchases.
        /// </summary>
        public object TodoListPayrollLaunchEntityInfoParameters => new object[]
            {ToDoListType.Purchases};

        /// <summary>
        /// ToDoList "Inventory" should be expanded if the user is show the tasks
        /// from Inventory - that is, the ToDoListType is Inventory.
        /// </summary>
        public object TodoListInventoryLaunchEntityInfoParameters => new object[]
            {ToDoListType.Inventory};

        /// <summary>
        /// ToDoList "CardFile" should be expanded if the user is show the tasks
        /// from CardFile - that is, the ToDoListType is CardFile.
        /// </summary>
        public object TodoListCardFileLaunchEntityInfoParameters => new object[]
            {ToDoListType.CardFile};

        /// <summary>
        /// Find Transactions Panel "Accounts" should be expanded if the user is show the
        /// UI - that is, the FindTransactionsType is Edit.
        /// </summary>
        public object FindTransactionsAccountLaunchEntityInfoParameters =>
            new object[] { null, FindTransactionsType.Edit };

        /// <summary>
        /// Find Transactions Panel "Banking" should be expanded if the user is show the
        /// UI - that is, the FindTransactionsType is Edit.
        /// </summary>
        public object FindTransactionsBankingLaunchEntityInfoParameters =>
            new object[] { null, FindTransactionsType.Edit };

        /// <summary>
        /// Find Transactions Panel "Sales" should be expanded if the user is show the
        /// UI - that is, the FindTransactionsType is Sales.
        /// </summary>
        public object FindTransactionsSalesLaunchEntityInfoParameters =>
            new object[] { null, FindTransactionsType.Sales };

        /// <summary>
        /// Find Transactions Panel "Purchases" should be expanded if the user is show the
        /// UI - that is, the FindTransactionsType is Purchases.
        /// </summary>
        public object FindTransactionsPurchasesLaunchEntityInfoParameters =>
            new object[] { null, FindTransactionsType.Purchases };

        /// <summary>
        /// Find Transactions Panel "Payroll" should be expanded if the user is show the
        /// UI - that is, the FindTransactionsType is Payroll.
        /// </summary>
        public object FindTransactionsPayrollLaunchEntityInfoParameters =>
            new object[] { null, FindTransactionsType.Payroll };

        /// <summary>
        /// Find Transactions Panel "Inventory" should be expanded if the user is show the
        /// UI - that is, the FindTransactionsType is Inventory.
        /// </summary>
        public object FindTransactionsInventoryLaunchEntityInfoParameters =>
            new object[] { null, FindTransactionsType.Inventory };

        /// <summary>
        /// Find Transactions Panel "CardFile" should be expanded if the user is show the
        /// UI - that is, the FindTransactionsType is CardFile.
        /// </summary>
        public object FindTransactionsCardFileLaunchEntityInfoParameters =>
            new object[] { null, FindTransactionsType.CardFile };

        /// <summary>
        /// Settle Customer Returns Credits should be shown if form is launched with SaleRegisterType.Credit.
        /// </summary>
        public object SettleReturnsCreditsLaunchEntityInfoParameters => new object[]
            { SaleRegisterType.SaleReturnCredit };

        /// <summary>
        /// Settle Customer Returns Credits should be shown if form is launched with PurchaseRegisterType.Debit.
        /// </summary>
        public object SettleReturnsDebitsLaunchEntityInfoParameters => new object[]
            { PurchaseRegisterTypes.PurchaseReturnDebit };

        /// <summary>
        /// Gets or sets a value indicating whether open import assist application after login.
        /// </summary>
        public bool OpenImportAssistApplication
        {
            get => this._openImportAssistApplication;

            set
            {
                if (this._openImportAssistApplication == value)
                {
                    return;
                }

                this._openImportAssistApplication = value;
                this.OnPropertyChanged(nameof(this.OpenImportAssistApplication));
            }
        }

        /// <summary>
        /// Gets a value indicating whether allow open import assist application.
        /// </summary>
        [DependsOn("OpenImportAssistApplication")]
        [DependsOn("CompanyFile")]
        public bool AllowOpenImportAssistApplication =>
            this.OpenImportAssistApplication && this._viewPresenter.ProductProfile.ComplianceRegion ==
            ComplianceRegion.Australia;

        /// <summary>
        /// Gets a value indicating whether allow activation.
        /// </summary>
        [DependsOn("CompanyFile")]
        public bool AllowActivation => this.CompanyFile != null && !this.CompanyFile.Licence.IsSampleFile && !this.CompanyFile.Licence.IsActivated && !this.CompanyFile.Licence.IsCompanyFileJustMigrated;

        /// <summary>
        /// Gets a value indicating whether is activation enabled.
        /// </summary>
        [DependsOn("CompanyFile")]
        [DependsOn("AllowActivation")]
        public bool IsActivationEnabled => this.CompanyFile != null && this.AllowActivation;

        /// <summary>
        /// Gets a value indicating whether allow confirmation.
        /// </summary>
        [DependsOn("CompanyFile")]
        public bool AllowConfirmation => this.CompanyFile != null
                                        && !this.CompanyFile.Licence.IsSampleFile
                                        && (this.CompanyFile.Licence.IsActivated || this.CompanyFile.Licence.IsCompanyFileJustMigrated);

        /// <summary>
        /// Gets a value indicating whether is confirmation enabled.
        /// </summary>
        [DependsOn("CompanyFile")]
        [DependsOn("AllowConfirmation")]
        public bool IsConfirmationEnabled => this.CompanyFile != null && this.AllowConfirmation;

        public bool UploadCompanyFileMenuVisible
        {
            get => this._uploadCompanyFileMenuVisible;

            set
            {
                if (this._uploadCompanyFileMenuVisible == value)
                {
                    return;
                }

                this._uploadCompanyFileMenuVisible = value;
                this.OnPropertyChanged(nameof(this.UploadCompanyFileMenuVisible));
            }
        }

        public bool UploadCompanyFileMenuEnabled
        {
            get => this._uploadCompanyFileMenuEnabled;

            set
            {
                if (this._uploadCompanyFileMenuEnabled == value)
                {
                    return;
                }

                this._uploadCompanyFileMenuEnabled = value;
                this.OnPropertyChanged(nameof(this.UploadCompanyFileMenuEnabled));
            }
        }
        
        public bool IsChangeSerialNumberAvailable
        {
            get => this._isChangeSerialNumberAvailable;

            set
            {
                if (this._isChangeSerialNumberAvailable == value)
                {
                    return;
                }

                this._isChangeSerialNumberAvailable = value;
                this.OnPropertyChanged(nameof(this.IsChangeSerialNumberAvailable));
            }
        }

        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Class coupling needed to check whether user is in the cloud product and not log in.")]
        [DependsOn("LoggedIntoCloud")]
        public bool AllowLogIntoCloud {
            get
            {
                // A new context is opened on each read to check for the online product; the flag
                // is then false while logged into the cloud.
                using (var mdIParentContext = this.GetContext())
                {
                    return mdIParentContext.IsOnlineProduct && !this.LoggedIntoCloud;
                }
            }
        }

        public bool LoggedIntoCloud
        {
            get => this._loggedIntoCloud;

            set
            {
                if (this._loggedIntoCloud == value)
                {
                    return;
                }

                this._loggedIntoCloud = value;
                this.OnPropertyChanged(nameof(this.LoggedIntoCloud));
            }
        }

        /// <summary>
        /// Gets a value indicating whether user can backup or restore the company file.
        /// True if user has company file.
        /// </summary>
        [DependsOn("CompanyFile")]
        public bool AllowBackupAndRestore => this.CompanyFile != null;

        /// <summary>
        /// Gets a value indicating whether is logged into online company file.
        /// </summary>
        [DependsOn("CompanyFile")]
        public bool IsLoggedIntoOnlineCompanyFile => this.CompanyFile != null && this.CompanyFile.IsOnlineFile;

        /// <summary>
        /// Gets a value indicating whether is sync file.
        /// </summary>
        private bool IsSyncFile => this.CompanyFileType == CompanyFileType.OnlineFile ||
                                   this.CompanyFileType == CompanyFileType.SyncFile;

        /// <summary>
        /// Gets a value indicating whether the status users menu is visible.
        /// </summary>
        [DependsOn("CompanyFile")]
        public bool IsStatusUsersMenuVisible => this.IsLoggedIntoOnlineCompanyFile || this.IsSyncFile;

        /// <summary>
        /// Gets the display style of the setup users menu.
        /// </summary>
        [DependsOn("LoggedIntoCloud")]
        public ToolStripItemDisplayStyle SetupUsersMenuDisplayStyle
        {
            get
            {
                // Shows text only unless the user is logged into the cloud and the open file is
                // online or a sync file.
                if (!this.LoggedIntoCloud ||
                   (!this.IsLoggedIntoOnlineCompanyFile && !this.IsSyncFile))
                {
                    return ToolStripItemDisplayStyle.Text;
                }

                return ToolStripItemDisplayStyle.ImageAndText;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the compant file is online or local.
        /// </summary>
        [DependsOn("CompanyFile")]
        public CompanyFileType CompanyFileType
        {
            get
            {
                // Order matters: online is tested before local access, and anything neither online
                // nor local is split by whether the connection is to a local server.
                if (this.CompanyFile == null)
                {
                    return CompanyFileType.None;
                }
                if (this.CompanyFile.IsOnlineFile)
                {
                    return CompanyFileType.OnlineFile;
                }
                if (this.CompanyFile.IsLocalFileAccess)
                {
                    return CompanyFileType.LocalFile;
                }
                return this.CompanyFile.IsConnectionToLocalServer ? CompanyFileType.LocalFileServerFile : CompanyFileType.NetworkServerFile;
            }
        }

        [DependsOn("CompanyFile")]
        public string CompanyFileTypeDescription
        {
            get
            {
                // The null check is repeated here so no library path lookup is attempted when no
                // file is open.
                if (this.CompanyFile == null)
                {
                    return string.Empty;
                }

                switch (this.CompanyFileType)
                {
                    case CompanyFileType.LocalFile:
                        var helper = new MyLocalLibraryPathHelper();
                        // A local file inside the library folder is described the same way as a
                        // file on a local server.
                        bool isFileInLibrary = helper.IsFileInLibrary(this.CompanyFile.LibraryPath);
                        return isFileInLibrary
                            ? Languages.CompanyFileTypeDescription_LocalLibrary
                            : Languages.CompanyFileTypeDescription_Local;
                    case CompanyFileType.LocalFileServerFile:
                        return Languages.CompanyFileTypeDescription_LocalLibrary;
                    case CompanyFileType.NetworkServerFile:
                        return Languages.CompanyFileTypeDescription_Network;
                    case CompanyFileType.OnlineFile:
                        return Languages.CompanyFileTypeDescription_Online;
                    case CompanyFileType.SyncFile:
                        return Languages.CompanyFileTypeDescription_Offline;
                    default:
                        return string.Empty;
                }
            }
        }

        [DependsOn("CompanyFileType")]
        public bool IsLearnAboutAccountRightAvailable
        {
            get
            {
                // CompanyFileType is None when no file is open, so the Licence access after && is
                // reached only when a file exists.
                return (this.CompanyFileType == CompanyFileType.LocalFile
                       || this.CompanyFileType == CompanyFileType.LocalFileServerFile
                       || this.CompanyFileType == CompanyFileType.NetworkServerFile)
                      && !this.CompanyFile.Licence.IsReadOnly;
            }
        }

        [DependsOn("CompanyFileType")]
        public bool IsLearnHowToGoOnlineAvailable
        {
            get
            {
                // The same short-circuit means a null CompanyFile never reaches the Licence check.
                return this.CompanyFileType == CompanyFileType.NetworkServerFile
                       && !this.CompanyFile.Licence.IsReadOnly;
            }
        }

        #endregion

        [DependsOn("CompanyFile")]
        public bool IsPrintTaxablePaymentMenuVisible
        {
            get
            {
                using (var mdiContext = this.GetContext())
                {
                    // Missing company preferences count as false, so the menu stays hidden.
                    return mdiContext.CompanyPreferences?.TaxablePaymentsReporting ?? false;
                }
            }
        }

        // ReSharper disable once UnusedMember.Local
        // ReSharper disable once InconsistentNaming
        private static string FormatSyncDate(DateTime lastSynched)
        {
            System.Globalization.DateTimeFormatInfo dateTimeFormat =
                System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat;
            // Compare returns 0 only when the date part matches the client's today.
            var lastSynchedIsToday = DateTime.Compare(lastSynched.Date,
                DateUtility.TodayForClient.Invoke());
            // Same-day values show only the short time; any other day shows only the short date.
            return lastSynched.ToString(lastSynchedIsToday == 0
                ? dateTimeFormat.ShortTimePattern
                : dateTimeFormat.ShortDatePattern);
        }

        private IMdiParentContext GetContext()
        {
            // The as cast yields null when the presenter returns another context type, and callers
            // dispose what they get.
            return this._viewPresenter.GetNewContext(UIViewType.MdiParentView) as IMdiParentContext;
        }
    }
}
