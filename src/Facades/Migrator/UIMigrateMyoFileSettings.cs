/*
 * Holds the user's settings for upgrading a company file, such as the source file, the upgraded
 * file name and folder, the server and the access mode. Most properties read and write straight
 * through to the wrapped settings object. Some are derived: the temp file paths, the full upgrade
 * path and the display location. A few values live only in this object: the relative destination
 * path, the bypass flag and the upgrade result fields. Changes to the upgraded file path and the
 * relative destination path raise change notifications so that bound views refresh.
 */
using System.Collections.Generic;
using System.Security;

using VALNEVIK.Huxley.API.Services.Helpers.MigratorService;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities.Reflection;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;
using System.IO;

namespace VALNEVIK.Huxley.UI.Model.Facades.Migrator
{
    public class UIMigrateMyoFileSettings : UIObject<IMigrateMyoFileSettings>
    {
        #region members

        private string _relativeDestinationPath;
        /// <summary>
        /// Kept on this object only and never passed to the business object.
        /// </summary>
        public bool V1UpgradeBypassExists;

        #endregion

        #region ctors

        public UIMigrateMyoFileSettings(IMigrateMyoFileSettings entity)
            : base(entity)
        {
            
        }

        /// <summary>
        /// Passes no entity to the base, unlike the other constructor.
        /// </summary>
        public UIMigrateMyoFileSettings()
        {

        }

        #endregion

        #region properties

        public bool MigrationPerformed
        {
            get { return BusinessObject.MigrationPerformed; }
            set { BusinessObject.MigrationPerformed = value; }
        }

        public bool FileUploaded
        {
            get { return BusinessObject.FileUploaded; }
            set { BusinessObject.FileUploaded = value; }
        }

        public string MigratedDatabaseInfo
        {
            get { return BusinessObject.MigratedDatabaseInfo; }
            set { BusinessObject.MigratedDatabaseInfo = value; }
        }

        public string SourceMyoFilePath
        {
            get { return BusinessObject.SourceMyoFilePath; }
            set { BusinessObject.SourceMyoFilePath = value; }
        }

        /// <summary>
        /// Joins the temp working folder with only the file name part of the source path, so any
        /// folder in the source path is dropped.
        /// </summary>
        public string TempSourceMyoFullFileName
        {
            get { return Path.Combine(TempWorkingPath, Path.GetFileName(SourceMyoFilePath)); }
        }

        /// <summary>
        /// Joins the temp working folder with the upgraded file name, including its extension.
        /// </summary>
        public string TempMigratedFullFileName
        {
            get { return Path.Combine(TempWorkingPath, UpgradedFileNameWithExtension); }
        }

        public string UserName 
        {
            get { return BusinessObject.UserName; }
        }

        public SecureString UserPassword 
        {
            get { return BusinessObject.UserPassword; }
            set { BusinessObject.UserPassword = value; }
        }

        public string UpgradedFileName 
        {
            get { return BusinessObject.UpgradedFileName; }
            set
            {
                // Writes only when the value differs, so setting the same name again changes
                // nothing.
                if (this.UpgradedFileName != value)
                {
                    BusinessObject.UpgradedFileName = value;
                }
            }
        }

        public string UpgradedFileNameWithExtension
        {
            get { return BusinessObject.UpgradedFileNameWithExtension; }
        }

        /// <summary>
        /// Checks three cases in order. If both the folder and the name are set, the result is the
        /// folder joined with the name and its extension; for example, folder Files with name Shop
        /// gives Files plus the extended name. Otherwise, if only the folder is set, the result is
        /// the folder itself. Otherwise, if only the name is set, the result is the name with .myox
        /// added. With neither set, the result is empty.
        /// </summary>
        public string UpgradePathFull
        {
            get
            {
                if (!string.IsNullOrEmpty(FolderPath) && !string.IsNullOrEmpty(UpgradedFileName))
                {
                    return Path.Combine(FolderPath, this.UpgradedFileNameWithExtension);
                }
                else if (!string.IsNullOrEmpty(UpgradedFilePath))
                {
                    return UpgradedFilePath;
                }
                else if (!string.IsNullOrEmpty(UpgradedFileName))
                {
                    return UpgradedFileName + ".myox";
                }

                return string.Empty;
            }
        }

        public string TempWorkingPath 
        {
            get { return BusinessObject.TempWorkingPathName; }
            set { BusinessObject.TempWorkingPathName = value; }
        }

        public string ServerAddress
        {
            get { return this.BusinessObject.ServerAddress; }
            set
            {
                this.BusinessObject.ServerAddress = value;
            }
        }

        public string ServerName
        {
            get { return this.BusinessObject.ServerName; }
            set
            {
                this.BusinessObject.ServerName = value;
            }
        }

        public int PortNo
        {
            get { return this.BusinessObject.PortNo; }
            set { this.BusinessObject.PortNo = value; }
        }

        /// <summary>
        /// Mapped to the property of the same name for the business entity mapping.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIMigrateMyoFileSettings), nameof(UpgradedFilePath))]
        public string UpgradedFilePath
        {
            get { return this.BusinessObject.UpgradedFilePath; }
            set
            {
                // The notification is raised only on a real change, so setting the same path twice
                // does not refresh bound views.
                if (this.UpgradedFilePath != value)
                {
                    this.BusinessObject.UpgradedFilePath = value;
                    this.InvokeUIPropertyChanged(ObjectDescriber.GetName<UIMigrateMyoFileSettings, string>(t => t.UpgradedFilePath));
                }
            }
        }

        /// <summary>
        /// Declared dependent on RelativeDestinationPath, so it is recalculated from that path
        /// together with the server name.
        /// </summary>
        [DependsOn(nameof(RelativeDestinationPath))]
        public string DestinationFileLocation
        {
            get
            {
                return FormattingUtility.GetCompanyfileLocationDisplayString(this.RelativeDestinationPath, this.ServerName);
            }
        }

        /// <summary>
        /// Stored only in this facade and not in the business object; it raises a change
        /// notification when the value changes.
        /// </summary>
        public string RelativeDestinationPath
        {
            get
            {
                return this._relativeDestinationPath;
            }
            set
            {
                if (value != this._relativeDestinationPath)
                {
                    this._relativeDestinationPath = value;
                    OnPropertyChanged(ObjectDescriber.GetName(() => this.RelativeDestinationPath));
                }
            }
        }
        
        /// <summary>
        /// Reads the same business value as UpgradedFilePath, under a different name and without a
        /// setter.
        /// </summary>
        public string FolderPath
        {
            get { return this.BusinessObject.UpgradedFilePath; }
        }

        public string FileWithFolderpath
        {
            get { return this.BusinessObject.FileWithFolderpath; }
        }

        public bool UpgradeCustomFormsLettersReport
        {
            get { return BusinessObject.UpgradeCustomFormsLettersReport; }
            set { BusinessObject.UpgradeCustomFormsLettersReport = value; }
        }

        public bool ExportCreditCardDetail
        {
            get { return BusinessObject.ExportCreditCardDetail; }
            set { BusinessObject.ExportCreditCardDetail = value; }
        }

        public bool ServerInstanceIsValid
        {
            get { return BusinessObject.ServerInstanceIsValid; }
            set { BusinessObject.ServerInstanceIsValid = value; }
        }

        public CompanyFileLocation FileLocation
        {
            get { return BusinessObject.FileLocation; }
            set { BusinessObject.FileLocation = value; }
        }

        /// <summary>
        /// This flag and AccessOnlineSelected are two views of FileLocation. Setting this one to
        /// true selects Local, and setting it to false selects Online.
        /// </summary>
        public bool AccessLocallySelected
        {
            get
            {
                return this.FileLocation == CompanyFileLocation.Local;
            }
            set
            {
                this.ChangeAccessOption(!value);
            }
        }

        /// <summary>
        /// Setting true selects Online and setting false selects Local. If FileLocation holds any
        /// other value, both flags read false.
        /// </summary>
        public bool AccessOnlineSelected
        {
            get
            {
                return this.FileLocation == CompanyFileLocation.Online;
            }
            set
            {
                this.ChangeAccessOption(value);
            }
        }

        private void ChangeAccessOption(bool accessOnline)
        {
            this.FileLocation = accessOnline ? CompanyFileLocation.Online : CompanyFileLocation.Local;
        }

        /// <summary>
        /// Both of these are auto-properties kept only on this object, and the business object
        /// never sees them.
        /// </summary>
        public bool UpgradeWithWarnings { get; set; }

        public string UpgradeLogFilePath { get; set; }

        #endregion
    }

    /// <summary>
    /// A bindable list of settings facades, either empty or built from a sequence of settings
    /// entities.
    /// </summary>
    public class UIMigrateMyoFileSettingsList : UIObjectList<UIMigrateMyoFileSettings, IMigrateMyoFileSettings>
    {
        public UIMigrateMyoFileSettingsList()
        {
        }

        public UIMigrateMyoFileSettingsList(IEnumerable<IMigrateMyoFileSettings> list)
            : base(list)
        {
        }
    }
}
