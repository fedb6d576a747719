/*
 * Wraps a new-company-file settings entity for a setup UI. Most properties pass straight through
 * to BusinessObject, while a few add formatting or derive values from each other. Setting
 * CompanyName raises CompanyNameChanged and can rename the database file, but only when the file
 * name is blank or still equals the name suggested from the previous company name.
 * CurrentFinancialYear, EndOfYearMonth and MonthToConvert all recompute ConversionMonth from the
 * derived end-of-year date, so they share that BusinessObject state. The three access flags read
 * and write a single CompanyFileLocation value, and ExtendUIRules replaces the serial number regex
 * rule with a spaced-digit pattern.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.FileSystem;

namespace VALNEVIK.Huxley.UI.Model.Facades.EasySetupAssistant
{
    public class UINewCompanyFileSettings : UIObject<INewCompanyFileSettings>
    {
        #region Constructor

        /// <summary>
        /// Delegates to the two-argument overload with a new FileSystem; the other overload accepts
        /// any IFileSystem, which IsLocalFileLocation then uses.
        /// </summary>
        public UINewCompanyFileSettings(INewCompanyFileSettings entity) 
            : this(entity, new FileSystem())
        {
        }

        /// <summary>
        /// Kept apart from BusinessObject.CompanyName so that NeedToSetDatabaseFileName can still
        /// compare against the name suggested from the previous company name before the setter
        /// overwrites it.
        /// </summary>
        private string _companyName = string.Empty;
        /// <summary>
        /// Starts true, so the provided account list is the selected choice until something sets
        /// this property.
        /// </summary>
        private bool _useProvidedAccountList = true;

        public UINewCompanyFileSettings(INewCompanyFileSettings entity, IFileSystem fileSystem) : base(entity)
        {
            // Seeds the cached name from the entity; without it, the first CompanyName assignment
            // would compare the file name against a suggestion built from an empty name.
            _companyName = BusinessObject.CompanyName;
            _fileSystem = fileSystem;
        }

        #endregion

        #region Events to Clone

        /// <summary>
        /// Copies only the file location, the local file name for online files, the server name and
        /// the locator port onto the given instance, and returns that instance; company details and
        /// financial-year settings are not copied.
        /// </summary>
        public UINewCompanyFileSettings Clone(UINewCompanyFileSettings newSettings)
        {
            newSettings.FileLocation = FileLocation;
            newSettings.LocalFileNameForOnlineFiles = LocalFileNameForOnlineFiles;
            newSettings.ServerName = ServerName;
            newSettings.ServerLocatorPort = ServerLocatorPort;
            return newSettings;
        }

        #endregion
        #region Events

        /// <summary>
        /// Raised on every CompanyName assignment, even when the value is unchanged, and before
        /// BusinessObject.CompanyName is updated.
        /// </summary>
        public event CompanyNameChangedEventHandler CompanyNameChanged;

        private void InvokeCompanyNameChanged(CompanyNameChangedEventArgs args)
        {
            // Reads the delegate into a local once, so the null check and the invocation use the
            // same subscriber list.
            var handler = CompanyNameChanged;
            handler?.Invoke(args);
        }

        #endregion

        #region Server Properties

        public string ServerFriendlyName
        {
            get { return BusinessObject.ServerFriendlyName; }
            set { BusinessObject.ServerFriendlyName = value; }
        }

        public string ServerName
        {
            get { return BusinessObject.ServerName; }
            set { BusinessObject.ServerName = value; }
        }

        /// <summary>
        /// Held only on this wrapper, not on BusinessObject, which is why Clone and
        /// ResetOnlineAdvancedParametrers copy it explicitly.
        /// </summary>
        public int ServerLocatorPort { get; set; }

        /// <summary>
        /// True only when all three conditions hold: the location is Local, ServerName is null (an
        /// empty string does not count), and the stored database file name is a rooted path
        /// according to the injected file system.
        /// </summary>
        public bool IsLocalFileLocation => FileLocation == CompanyFileLocation.Local && ServerName == null && _fileSystem.IsPathRooted(BusinessObject.DatabaseFileName);

        #endregion

        #region Network Server Properties

        public string LibraryRelativePath
        {
            get { return BusinessObject.LibraryRelativePath; }
            set { BusinessObject.LibraryRelativePath = value; }
        }

        public string InstanceName
        {
            get { return BusinessObject.InstanceName; }
            set { BusinessObject.InstanceName = value; }
        }

        public string DatabaseName
        {
            get { return BusinessObject.DatabaseName; }
            set { BusinessObject.DatabaseName = value; }
        }

        /// <summary>
        /// Database file name without path or extension. IE: MyCompanyFile.
        /// </summary>
        [BusinessEntityPropertyMapping("DatabaseFileName")]
        public string DatabaseFileName
        {
            // Strips both the directory and the extension, so a stored C:\Data\Acme.ext reads back
            // as Acme.
            get { return System.IO.Path.GetFileNameWithoutExtension(BusinessObject.DatabaseFileName); }
            set
            {
                // Assigning null is ignored and leaves the stored path unchanged.
                if (value != null)
                {
                    // Keeps the existing directory; a null directory becomes empty, so Combine
                    // then yields just the new file name.
                    var currentDir = System.IO.Path.GetDirectoryName(BusinessObject.DatabaseFileName) ?? string.Empty;
                    // The wrapper chosen from the SQL Express setting and the current directory
                    // supplies the extension appended below.
                    var fileWrapper = AR.Common.Database.DbFileWrapperFactory.CreateDbFileWrapper(Context.HuxleyConfigurationSettings.SqlExpressAllowed, currentDir);
                    // Characters that PathUtils treats as invalid are removed and whitespace is
                    // trimmed before the extension is appended, so callers pass a bare name with
                    // no extension.
                    var newFileName = PathUtils.ReplaceInvalidFileNameChars(value, string.Empty).Trim() + fileWrapper.GetFileExtension();
                    BusinessObject.DatabaseFileName = System.IO.Path.Combine(currentDir, newFileName);
                }
            }
        }

        /// <summary>
        /// Full database path including extension. IE: C:\VALNEVIK\MyCompanyFile.mnyfel.
        /// </summary>
        [BusinessEntityPropertyMapping("DatabaseFileName")]
        public string DatabaseFileNameWithPath
        {
            // DatabaseFileName, DatabaseFileNameWithPath and DatabaseFilePath all read and write
            // the same BusinessObject.DatabaseFileName, so setting any one changes what the other
            // two return.
            get { return BusinessObject.DatabaseFileName; }
            set { BusinessObject.DatabaseFileName = value; }
        }

        /// <summary> IE: C:\VALNEVIK </summary>
        [BusinessEntityPropertyMapping("DatabaseFileName")]
        public string DatabaseFilePath
        {
            get { return System.IO.Path.GetDirectoryName(BusinessObject.DatabaseFileName); }
            set
            {
                // Keeps the current file name together with its extension and swaps only the
                // directory.
                var fileName = System.IO.Path.GetFileName(BusinessObject.DatabaseFileName) ?? string.Empty;
                BusinessObject.DatabaseFileName = System.IO.Path.Combine(value, fileName);
                // Only DatabaseFilePath is named in this notification, although the other two
                // views of the same stored path also change.
                InvokeUIPropertyChanged(DatabaseFilePathPropertyName);
            }
        }

        /// <summary>
        /// Reads IE: [SERVERNAME]\MyFolder\MyFile.mnyfel or C:\MyFolder\MyFile.mnyfel
        /// </summary>
        public string DatabaseLocationString => FormattingUtility.GetCompanyfileLocationDisplayString(LibraryRelativePath, ServerFriendlyName);
        #endregion

        #region AccountsListImport

        public int AccountsListType
        {
            get { return BusinessObject.AccountsListType; }
            set { BusinessObject.AccountsListType = value; }
        }

        #endregion

        #region Serial Number
        public string SerialNumber
        {
            get { return BusinessObject.SerialNumber; }
            // The value is stored in normalised form, so the getter can return a different string
            // from the one that was assigned.
            set { BusinessObject.SerialNumber = FormattingUtility.NormaliseSerialNumber(value); }
        }

        public event SerialNumberValidationResultChangedEventHandler SerialNumberValidationResultChanged;

        public SerialNumberValidationResult SerialNumberValidationResult
        {
            get { return _serialNumberValidationResult; }
            set
            {
                // Returns early when the value is unchanged, so
                // SerialNumberValidationResultChanged fires only on a real change.
                if(value == _serialNumberValidationResult)
                    return;

                _serialNumberValidationResult = value;
                InvokeSerialNumberValidationResultChanged(new SerialNumberValidationResultChangedEventArgs(value));
            }
        }

        private void InvokeSerialNumberValidationResultChanged(SerialNumberValidationResultChangedEventArgs args)
        {
            var handler = SerialNumberValidationResultChanged;
            handler?.Invoke(args);
        }
        #endregion

        #region New Financial Year

        public string CompanyName
        {
            get => _companyName;
            set
            {
                // Must be evaluated before _companyName is overwritten, because the check compares
                // the current file name with the suggestion derived from the old company name.
                var needToSetDatabaseFileName = NeedToSetDatabaseFileName();
                _companyName = value;
                InvokeCompanyNameChanged(new CompanyNameChangedEventArgs(value));

                //If we have an empty DB name or we have the old default value for CompanyName, then set DB name to match company name.
                if (needToSetDatabaseFileName)
                {
                    // CreateDatabaseFileName may prefix a documents folder; GetFileName strips
                    // that prefix, and the DatabaseFileName setter then keeps the current
                    // directory and appends the extension.
                    DatabaseFileName = System.IO.Path.GetFileName(CreateDatabaseFileName(value));
                    // Copies the directory that results from the rename into the local file name
                    // for online files.
                    BusinessObject.LocalFileNameForOnlineFiles = DatabaseFilePath;
                }

                // The entity's company name is updated last, after the event and after any file
                // rename.
                BusinessObject.CompanyName = value;
            }
        }

        /// <summary>
        /// Returns true when the file name is blank or still equals the name suggested from the
        /// current company name. For example, company Acme with file Acme returns true, so renaming
        /// the company to Acme Pty renames the file too; if the file name had been changed to
        /// Books, it returns false.
        /// </summary>
        private bool NeedToSetDatabaseFileName()
        {
            //If we have an empty DB name then set DB name to match company name.
            if (string.IsNullOrWhiteSpace(DatabaseFileName))
                return true;

            //If we have the old default value for CompanyName, then set DB name to match company name.
            var oldDefaultSuggestedDatabaseFileName = !string.IsNullOrEmpty(_companyName) ? System.IO.Path.GetFileName(CreateDatabaseFileName(_companyName)) : null;
            // Compares names without their extensions on both sides. When _companyName is empty,
            // the suggestion is null, and a non-blank file name never equals null, so the method
            // returns false.
            return DatabaseFileName == oldDefaultSuggestedDatabaseFileName;
        }

        public string Address
        {
            get { return BusinessObject.Address; }
            set { BusinessObject.Address = value; }
        }

        public string PhoneNumber
        {
            get { return BusinessObject.PhoneNumber; }
            set { BusinessObject.PhoneNumber = value; }
        }

        public string FaxNumber
        {
            get { return BusinessObject.FaxNumber; }
            set { BusinessObject.FaxNumber = value; }
        }

        public string Email
        {
            get { return BusinessObject.Email; }
            set { BusinessObject.Email = value; }
        }

        public System.DateTime ConversionMonth
        {
            get { return BusinessObject.ConversionMonth; }
            set { BusinessObject.ConversionMonth = value; }
        }

        public string ABN
        {
            get { return BusinessObject.ABN; }
            set
            {
                var text = value;

                if (value.Length > 0)
                {
                    const int eleven = 11;
                    const int nine = 9;
                    const int eight = 8;

                    string number;

                    // Removes spaces before parsing, so an already formatted number is parsed and
                    // regrouped again.
                    var inputText = value.Replace(" ", string.Empty);

                    // Only input that parses as a long is regrouped; any other input is stored
                    // exactly as typed, spaces included.
                    if (long.TryParse(inputText, out var final))
                    {
                        // Chooses the grouping by digit count (8, 9 or 11 digits), so 12345678901
                        // becomes 12 345 678 901; any other length keeps the original text.
                        switch (inputText.Length)
                        {
                            case eight:
                                number = final.ToString("## ### ###");
                                break;

                            case nine:
                                number = final.ToString("### ### ###");
                                break;

                            case eleven:
                                number = final.ToString("## ### ### ###");
                                break;

                            default:
                                number = text;
                                break;
                        }

                        text = number;
                    }
                }

                BusinessObject.ABN = text;
            }
        }

        public string CompanyNumber
        {
            get { return BusinessObject.CompanyNumber; }
            set { BusinessObject.CompanyNumber = value; }
        }

        public string SalesTaxNumber
        {
            get { return BusinessObject.SalesTaxNumber; }
            set { BusinessObject.SalesTaxNumber = value; }
        }

        public short CurrentFinancialYear
        {
            get { return BusinessObject.CurrentFinancialYear; }
            set
            {
                // Captures whether the year was 1753 before it is overwritten, because the check
                // below needs the previous value.
                var isPartialYear = BusinessObject.CurrentFinancialYear == 1753;
                BusinessObject.CurrentFinancialYear = value;
                // Recomputes ConversionMonth so it stays consistent with the new year.
                ConversionMonth = ConversionDateTime;

                // Raises LastFinancialMonth only when the year moves from 1753 to a later year
                // while the end month is below 12.
                if (isPartialYear && value > 1753 && LastFinancialMonth < 12)
                {
                    InvokeUIPropertyChanged(nameof(LastFinancialMonth));
                }
            }
        }

        public short LastFinancialMonth
        {
            get { return BusinessObject.LastFinancialMonth; }
            set
            {
                BusinessObject.LastFinancialMonth = value;

                // Mirrors the year setter: setting month 12 while the year is 1753 raises a change
                // notification for CurrentFinancialYear.
                if (value == 12 && CurrentFinancialYear == 1753)
                {
                    InvokeUIPropertyChanged(nameof(CurrentFinancialYear));
                }
            }
        }

        public override bool ShouldValidateOnThread
        {
            // Always false; assignments are accepted and discarded.
            get { return false; }
            set { }
        }

        public bool UseProvidedAccountList
        {
            get => _useProvidedAccountList;
            set { _useProvidedAccountList = value; }
        }

        public bool UseImportedAccountList { get; set; }

        public bool UseCustomAccountList { get; set; }

        public int MonthToConvert
        {
            // Returns the month of the stored ConversionMonth, so it reflects the most recent
            // recompute.
            get => ConversionMonth.Month;
            set
            {
                // Values outside 1 to 12 are silently ignored.
                if (value >= 1 && value <= 12)
                {
                    var yearNum = EndOfFinancialYear;
                    // Steps back from the year end to place the month within the financial year.
                    // With a year ending in June 2024, month 3 steps back 2 months to give March
                    // 2024, and month 9 steps back 8 months to give September 2023.
                    yearNum = yearNum.AddMonths(-1 * (value - 1));
                    ConversionMonth = new System.DateTime(yearNum.Year, value, 1);
                    // The month is then passed through ConversionDateTime, so the stored value
                    // matches what the other setters would produce.
                    ConversionMonth = ConversionDateTime;
                }
            }
        }

        [BusinessEntityPropertyMapping(nameof(UINewCompanyFileSettings.LastFinancialMonth))]
        public int EndOfYearMonth
        {
            get { return LastFinancialMonth; }
            set
            {
                LastFinancialMonth = (short)value;
                ConversionMonth = ConversionDateTime;
            }
        }

        /// <summary>
        /// Converts the CurrentFinancialYear and EndOfYearMonth into a full date.
        /// </summary>
        /// <returns>A date representing the End of the current financial year.</returns>
        private System.DateTime EndOfFinancialYear
        {
            get
            {
                var seedDate = new System.DateTime();
                // Caps the year at 9999, the largest year DateTime accepts.
                var year = CurrentFinancialYear > 9999 ? (short)9999 : CurrentFinancialYear;

                // A year of zero or less leaves the default DateTime, which is DateTime.MinValue;
                // otherwise the result is the date GetMonthEnd gives for the first day of
                // EndOfYearMonth in that year.
                if (CurrentFinancialYear > 0)
                    seedDate = DateUtility.GetMonthEnd(new System.DateTime(year, EndOfYearMonth, 1), false);

                return seedDate;
            }
        }

        private System.DateTime StartOfFinancialYear
        {
            get
            {
                var endOfFinancialYear = EndOfFinancialYear;
                // Guards against the MinValue seed, where subtracting a year would fall below the
                // DateTime range.
                if (endOfFinancialYear > System.DateTime.MinValue.AddYears(1))
                {
                    var date = EndOfFinancialYear;
                    date = date.AddYears(-1);
                    // Goes back one year and forward one day, so a year end of 30 June 2024 gives
                    // a start of 1 July 2023.
                    return date.AddDays(1);
                }

                return System.DateTime.MinValue;
            }
        }
        
        private System.DateTime ConversionDateTime
        {
            get
            {
                System.DateTime dateTime;
                // Any exception raised while building the date yields DateTime.MinValue; for
                // example, with an end date of MinValue and month 3, AddMonths(-3) goes out of
                // range.
                try
                {
                    // Covers calendar years, where the start year equals CurrentFinancialYear:
                    // December is placed in the current year, so year 2024 ending in December
                    // gives 1 December 2024.
                    if (MonthToConvert == 12 && CurrentFinancialYear == StartOfFinancialYear.Year)
                    {
                        var tempDate = EndOfFinancialYear;
                        tempDate = tempDate.AddMonths(-11);
                        dateTime = new System.DateTime(tempDate.Year, MonthToConvert, 1);
                    }
                    else if (MonthToConvert == EndOfFinancialYear.Month)
                    {
                        // A conversion month equal to the end month is placed in the end year.
                        dateTime = new System.DateTime(EndOfFinancialYear.Year, MonthToConvert, 1);
                    }
                    else
                    {
                        var tempDate = EndOfFinancialYear;
                        // Other months step back MonthToConvert months from the year end and keep
                        // that year: with a June 2024 year end, March gives 1 March 2024 and
                        // September gives 1 September 2023.
                        tempDate = tempDate.AddMonths(-1 * MonthToConvert);
                        dateTime = new System.DateTime(tempDate.Year, MonthToConvert, 1);
                    }
                }
                catch
                {
                    dateTime = System.DateTime.MinValue;
                }

                return dateTime;
            }
        }

        /// <summary>
        /// The "d" format is the current culture's short date pattern, and MinValue results are
        /// formatted like any other date.
        /// </summary>
        public string StartOfFinancialYearText => StartOfFinancialYear.ToString("d");

        public string EndOfFinancialYearText => EndOfFinancialYear.ToString("d");

        public string ConversionDateTimeText => ConversionDateTime.ToString("d");

        #endregion

        #region FileLocation

        public CompanyFileLocation FileLocation
        {
            get { return BusinessObject.FileLocation; }
            set
            {
                // Acts only when the location actually changes; switching to LocalSynchronise also
                // copies the current DatabaseFilePath into LocalFileNameForOnlineFiles.
                if (value != BusinessObject.FileLocation)
                {
                    BusinessObject.FileLocation = value;
                    if (value == CompanyFileLocation.LocalSynchronise)
                        LocalFileNameForOnlineFiles = DatabaseFilePath;
                }
            }
        }

        public bool AccessLocallySelected
        {
            get { return FileLocation == CompanyFileLocation.Local; }
            // Setting true selects Local and setting false selects Remote, so clearing this flag
            // turns online access on.
            set { ChangeAccessOption(!value); }
        }

        public bool AccessOnlineSelected
        {
            // Both Remote and LocalSynchronise count as online access.
            get { return FileLocation == CompanyFileLocation.Remote || FileLocation == CompanyFileLocation.LocalSynchronise; }
            set { ChangeAccessOption(value); }
        }

        private void ChangeAccessOption(bool accessOnline)
        {
            // Choosing online always sets plain Remote, even from LocalSynchronise;
            // SynchroniseFileSelected must be set again to restore synchronising.
            FileLocation = accessOnline ? CompanyFileLocation.Remote : CompanyFileLocation.Local;
        }

        public bool SynchroniseFileSelected
        {
            get { return FileLocation == CompanyFileLocation.LocalSynchronise; }
            set
            {
                // Ignored unless access is already online; when online, it switches between
                // LocalSynchronise and Remote.
                if (AccessOnlineSelected)
                    FileLocation = value ? CompanyFileLocation.LocalSynchronise : CompanyFileLocation.Remote;
            }
        }

        public string LocalFileNameForOnlineFiles
        {
            get { return BusinessObject.LocalFileNameForOnlineFiles; }
            set { BusinessObject.LocalFileNameForOnlineFiles = value; }
        }

        /// <summary>
        /// Wraps the server name in brackets, so a null ServerName gives [] followed by the local
        /// file name.
        /// </summary>
        public string LocalFileNameForOnlineFilesLocationString => $"[{ServerName}]\\{LocalFileNameForOnlineFiles}";

        #endregion

        /// <summary>
        /// Used as the fallback file name when nothing valid remains of the company name.
        /// </summary>
        internal const string DefaultDatabaseFineName = "VALNEVIK";

        /// <summary>
        /// The Initial values are assigned from outside this class and are read only by
        /// ResetOnlineAdvancedParametrers.
        /// </summary>
        public string InitialDatabaseFilePath { get; set; }

        public CompanyFileLocation InitialFileLocation { get; set; }

        public string InitialServerName { get; set; }

        public int InitialPort { get; set; }

        /// <summary>
        /// Restores the online settings. FileLocation is set first, so if the initial location is
        /// LocalSynchronise its setter copies DatabaseFilePath into LocalFileNameForOnlineFiles,
        /// and the next line then overwrites that with InitialDatabaseFilePath.
        /// </summary>
        public void ResetOnlineAdvancedParametrers()
        {
            FileLocation = InitialFileLocation;
            LocalFileNameForOnlineFiles = InitialDatabaseFilePath;
            ServerLocatorPort = InitialPort;
            ServerName = InitialServerName;
        }
        #region Private Methods

        private string CreateDatabaseFileName(string companyName)
        {
            // Applies the same cleaning as the DatabaseFileName setter, so the suggestion here and
            // the stored name compare as equal.
            var validDatabaseName = PathUtils.ReplaceInvalidFileNameChars(companyName, string.Empty).Trim();
            if (string.IsNullOrEmpty(validDatabaseName))
                validDatabaseName = DefaultDatabaseFineName;

            // Outside network mode, the name is prefixed with the all-users documents path;
            // callers in this class strip that prefix again with GetFileName.
            if (Context.InNetworkMode == false)
                validDatabaseName = string.Format(@"{0}\{1}", Context.GetAllUsersDocumentsPath(true), validDatabaseName);

            return validDatabaseName;
        }

        #endregion

        /// <summary>
        /// The name passed to InvokeUIPropertyChanged by the DatabaseFilePath setter.
        /// </summary>
        const string DatabaseFilePathPropertyName = nameof(DatabaseFilePath);

        #region Private Fields

        /// <summary>
        /// Matches exactly twelve digits with no spaces.
        /// </summary>
        const string SerialNumberRegularExpression = @"^(\d{12})$";
        private readonly IFileSystem _fileSystem;

        #endregion

        protected bool SerialNumberFailsRegexMatch()
        {
            // A blank serial number passes; only a non-blank value that is not exactly twelve
            // digits fails, and the value tested is the normalised form stored by the setter.
            return !string.IsNullOrWhiteSpace(SerialNumber) && !Regex.IsMatch(SerialNumber, SerialNumberRegularExpression);
        }

        private SerialNumberValidationResult _serialNumberValidationResult;

        /// <summary>
        /// Takes the base rules, removes the default regular-expression rule for SerialNumber, and
        /// adds one that expects three groups of four digits separated by spaces.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var extendedUIRules = base.ExtendUIRules(uiRules);
            var newRuleList = new List<IUIBusinessRuleDescriptor>();

            // A null result from the base is treated as an empty rule list.
            if (extendedUIRules != null)
                newRuleList.AddRange(extendedUIRules);

            //Remove the default regular expression match.
            newRuleList.RemoveAll(x => x.PropertyName == nameof(SerialNumber) && x.RuleTag == "CommonBusinessRules.RegularExpressionMatch");

            //Add in our new version, with a space added after every four characters.
            newRuleList.Add(new UIBusinessRuleDescriptor(GetType(), nameof(SerialNumber), "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch", new List<RuleParameter>
                {
                    new RuleParameter
                    {
                        Name = string.Empty,
                        Value = @"\d{4}\ \d{4}\ \d{4}"
                    }
                }));

            return newRuleList;
        }

        public int ProductCode
        {
            get { return BusinessObject.ProductCode; }
            set { BusinessObject.ProductCode = value; }
        }

        public VALNEVIK.Huxley.API.Configuration.ComplianceRegion Country
        {
            get => BusinessObject.Country;
            set => BusinessObject.Country = value;
        }

        /// <summary>
        /// A plain auto property held on the wrapper, not on BusinessObject.
        /// </summary>
        public bool StaySignOutSelected { get; set; }
    }

    #region EventArgs

    /// <summary>
    /// Carries the new company name from the CompanyName setter and exposes it as Source.
    /// </summary>
    public class CompanyNameChangedEventArgs
    {
        private readonly string _name;

        public CompanyNameChangedEventArgs(string name)
        {
            _name = name;
        }

        public string Source => _name;
    }

    public class SerialNumberValidationResultChangedEventArgs
    {
        private readonly SerialNumberValidationResult _result;

        public SerialNumberValidationResultChangedEventArgs(SerialNumberValidationResult result)
        {
            _result = result;
        }
    }

    #endregion
}
