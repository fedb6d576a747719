/*
 * Declares the licence of an open company file, adding file-specific flags for read-only,
 * tutorial, sample, activated and just-migrated files to the shared licence members.
 */
using System;
using VALNEVIK.Huxley.API.Security.Licensing;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The licence of an open company file.
    /// </summary>
    public interface IUICompanyFileLicence : IUILicence, IUIObject<ICompanyFileLicence>
    {
        /// <summary>
        /// Nullable, so a licence may carry no data file Guid.
        /// </summary>
        Guid? DataFileGuid { get; }

        bool IsReadOnly { get; }

        bool IsTutorialFile { get; }

        bool IsSampleFile { get; }

        bool IsActivated { get; }

        bool IsCompanyFileJustMigrated { get; }
    }
}
