/*
 * Holds one entry shown in the library browser and derives display text from its raw fields. An
 * entry comes from the parameterless constructor, from a server network path split into a name and
 * a parent folder, or from a copied LibraryItem; each gets its own new Guid Id. Status,
 * LastAccessedAt and ProductDescription turn status values, dates and product codes into localised
 * strings, and the product text is cached once it is non-empty.
 */
using System;
using System.IO;
using System.Threading;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Context;

namespace VALNEVIK.Huxley.UI.Model.Facades.Library
{
    public class UILibraryItem : IUILibraryItem
    {
        public UILibraryItem()
        {
            // Every instance gets a fresh Guid, so two entries built from the same path still have
            // different Ids.
            Id = Guid.NewGuid();
        }

        public bool HasUnloadedChildren { get; set; }

        public Guid Id { get; private set; }

        public string Path { get; set; }

        public string CloudPath { get; set; }

        public string ParentPath { get; set; }

        public int Interval { get; set; }

        public bool AutoSync { get; set; }

        public string Name { get; set; }

        public string CompanyName { get; set; }

        public string ProductVersion { get; set; }

        public int ProductCode { get; set; }

        public int ComplianceRegion { get; set; }

        public LibraryItemType Type { get; set; }

        public DateTime? LastAccessed { get; set; }

        public bool HasCloudAdminRights { get; set; }

        public int CloudSchemaVersionMajor { get; set; }

        public CompanyFileStatus CompanyFileStatus { get; set; }
        
        public Guid? DataFileGuid { get; set; }

        public string LastAccessedAt
        {
            get
            {
                // Null when no access time is known; otherwise the date in the current culture's
                // short date format.
                if (!LastAccessed.HasValue)
                {
                    return null;
                }

                return LastAccessed.Value.ToShortDateString();
            }
        }

        public string Status
        {
            get
            {
                // Only the upgrade, backup and restoring states have their own text; any other
                // status shows as active.
                if (CompanyFileStatus == CompanyFileStatus.MajorUpgrade)
                {
                    return Languages.LibraryBrowser_OnlineFile_StatusUpgrading;
                }

                if (CompanyFileStatus == CompanyFileStatus.Backup)
                {
                    return Languages.LibraryBrowser_OnlineFile_StatusInBackup;
                }

                if (CompanyFileStatus == CompanyFileStatus.Restoring)
                {
                    return Languages.LibraryBrowser_OnlineFile_StatusRestoring;
                }

                return Languages.LibraryBrowser_OnlineFile_StatusActive;
            }
        }

        public bool IsOnlineFile
        {
            // Decided from CloudPath, not from Path.
            get { return CompanyFileConstants.IsCloudFile(CloudPath); }
        }

        public bool IsReadonlyFile { get; set; }

        public UILibraryItem(string networkServerPath)
        {
            if (string.IsNullOrWhiteSpace(networkServerPath))
            {
                throw new ArgumentNullException("networkServerPath");
            }

            Path = networkServerPath;

            // Only the path part of the tokenised network path is used; the address and port
            // outputs are discarded, so Name and ParentPath carry no server address.
            int dummy;
            string dummyAddress;
            string tmpPath;

            FormattingUtility.TokeniseServerNetworkPath(networkServerPath, out dummyAddress, out dummy, out tmpPath);

            Name = System.IO.Path.GetFileName(tmpPath);
            ParentPath = System.IO.Path.GetDirectoryName(tmpPath);
            Type = LibraryItemType.File;
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Copies the shared settings from a LibraryItem; the cloud fields and LastAccessed keep
        /// their defaults.
        /// </summary>
        public UILibraryItem(LibraryItem item)
        {
            Name = item.Name;
            Path = item.Path;
            ParentPath = item.ParentPath;
            Type = item.Type;
            CompanyName = item.CompanyName;
            ProductVersion = item.ProductVersion;
            ProductCode = item.ProductCode;
            Interval = item.Interval;
            AutoSync = item.AutoSync;
            IsReadonlyFile = item.Readonly;
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Uses the short time pattern when the given moment falls on today's client date and the
        /// short date pattern otherwise, both taken from the current UI culture.
        /// </summary>
        private static string FormatDate(DateTime lastSynched)
        {
            var culture = Thread.CurrentThread.CurrentUICulture;
            var format = culture.DateTimeFormat;
            var dateTime = DateUtility.TodayForClient();
            var compareResult = DateTime.Compare(lastSynched.Date, dateTime);

            return lastSynched.ToString(compareResult == 0 ? format.ShortTimePattern : format.ShortDatePattern);
        }

        private string productDescription { get; set; }

        public string ProductDescription
        {
            get
            {
                // An empty cached value is recomputed on each read, so a missing resource is
                // looked up again every time.
                if (string.IsNullOrEmpty(productDescription))
                {
                    string productName = "";
                    if (Type == LibraryItemType.File)
                    {
                        // The key embeds the enum member name for ProductCode; a code with no
                        // named member puts its number in the key instead.
                        var resourceName = "Enum_ProductCode_" + ((ProductCode)ProductCode) + "_Short";
                        productName = Languages.ResourceManager.GetString(resourceName);
                    }
                    // GetString gives null for a missing key, which becomes an empty description;
                    // an entry that is not a file always gets an empty one.
                    productDescription = productName ?? "";
                }
                return productDescription;
            }
        }
    }
}
