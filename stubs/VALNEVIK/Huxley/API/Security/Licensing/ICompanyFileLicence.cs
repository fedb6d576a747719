// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Configuration;

namespace VALNEVIK.Huxley.API.Security.Licensing
{
    /// <summary>
    /// The licence of one company file, as the licence server last confirmed it.
    /// </summary>
    public interface ICompanyFileLicence
    {
        string SerialNumber { get; }

        int MaxConcurrentUsers { get; }

        Version ProductVersion { get; }

        Guid? DataFileGuid { get; }

        IProductProfile ProductProfile { get; }

        ReadOnlyStatus ReadOnlyStatus { get; }

        bool IsTutorialFile { get; }

        bool IsSampleFile { get; }

        bool IsActivated { get; }

        int DataFileId { get; }

        string ConfirmationCode { get; }

        DateTime NextCheckDate { get; }
    }
}
