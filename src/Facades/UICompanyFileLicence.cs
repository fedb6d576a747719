/*
 * Exposes a company file licence to the UI as read-only properties. Most properties pass straight
 * through to the wrapped licence, and several flags are derived from its ReadOnlyStatus bit flags.
 * The product profile wrapper is built lazily and released in Cleanup.
 */
using System;
using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.Utilities;
using ReadOnlyStatus = VALNEVIK.Huxley.API.Security.Licensing.ReadOnlyStatus;

namespace VALNEVIK.Huxley.UI.Model.Facades
{
    public class UICompanyFileLicence : UIObject<ICompanyFileLicence>, IUICompanyFileLicence
    {
        private IUIProductProfile _productProfile;
        public UICompanyFileLicence(VALNEVIK.Huxley.API.Security.Licensing.ICompanyFileLicence licence) : base(licence) { }

        public string SerialNumber { get { return BusinessObject.SerialNumber; } }

        public int MaxConcurrentUsers { get { return BusinessObject.MaxConcurrentUsers; } }

        public Version Version { get { return BusinessObject.ProductVersion; } }

        public Guid? DataFileGuid { get { return BusinessObject.DataFileGuid; } }

        public IUIProductProfile ProductProfile
        {
            // Built on first access and cached, so later calls return the same wrapper until
            // Cleanup clears it.
            get { return _productProfile ?? (_productProfile = this.BuildUIObject<VALNEVIK.Huxley.API.Configuration.IProductProfile, UIProductProfile>(BusinessObject.ProductProfile)); }
        }

        public override void Cleanup()
        {
            // The cached profile is cleaned up and dropped before the base cleanup, so a later
            // access builds a fresh wrapper.
            if(_productProfile != null) _productProfile.Cleanup();
            _productProfile = null;

            base.Cleanup();
        }

        public bool IsReadOnly { get { return BusinessObject.ReadOnlyStatus.IsReadOnly(); } }

        public ReadOnlyStatus ReadOnlyStatus { get { return BusinessObject.ReadOnlyStatus; } }

        public bool IsTutorialFile { get { return BusinessObject.IsTutorialFile; } }

        public bool IsSampleFile { get { return BusinessObject.IsSampleFile; } }

        public bool IsActivated { get { return BusinessObject.IsActivated; } }

        public int DataFileId { get { return BusinessObject.DataFileId; } }

        public string ConfirmationCode { get { return BusinessObject.ConfirmationCode; } }

        public TimeSpan TimeRemaining
        {
            // A read-only licence reports the value from DateUtility.GetNegativeTimeSpan(1)
            // regardless of dates; otherwise it is the time from the client's today to the next
            // check date, with the time of day dropped from that date.
            get { return IsReadOnly ? DateUtility.GetNegativeTimeSpan(1) : BusinessObject.NextCheckDate.Date - DateUtility.TodayForClient.Invoke(); }
        }
        public TimeSpan ActualTimeRemaining
        {
            // Same date difference as TimeRemaining but ignores the read-only state, so it can
            // still be positive for a read-only licence.
            get { return BusinessObject.NextCheckDate.Date - DateUtility.TodayForClient.Invoke(); }
        }        

        public bool HasExceededTransactionsLimit { get { return ReadOnlyStatus.HasFlag(ReadOnlyStatus.TransactionLimitExceeded); } }

        /// <summary>
        /// A just-migrated flag is reported only when the file is not read-only by user choice or
        /// because it is checked in or out.
        /// </summary>
        public bool IsCompanyFileJustMigrated { get { return !UserSelectedReadOnly && !CheckedInOutReadOnly && ReadOnlyStatus.HasFlag(ReadOnlyStatus.JustMigrated); } }

        public bool UserSelectedReadOnly { get { return ReadOnlyStatus.HasFlag(ReadOnlyStatus.UserSelected); } }

        public bool CheckedInOutReadOnly { get { return ReadOnlyStatus.HasFlag(ReadOnlyStatus.CheckedInOut); } }

        public bool RegistrationIsInactive { get { return ReadOnlyStatus.HasFlag(ReadOnlyStatus.RegistrationIsInactive); } }

        /// <summary>
        /// Confirmation needs an activated licence on a real file (not sample or tutorial) that is
        /// not read-only by user choice or check in/out.
        /// </summary>
        public bool CanBeConfirmed { get { return !IsSampleFile && !IsTutorialFile && !UserSelectedReadOnly && !CheckedInOutReadOnly && IsActivated;} }

    }
}
