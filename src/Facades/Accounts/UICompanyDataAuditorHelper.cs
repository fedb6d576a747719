/*
 * Gathers what a company data audit shows. This covers a date range that defaults to the current
 * month so far, plus release text, the backup, verification, financial year end and lock dates,
 * the database name and location, and a dictionary of review option states. Most text properties
 * are computed on first read and cached. ResetData clears only the backup, verification and lock
 * date caches and resets the context's cached objects; release version, financial year, database
 * name and location keep their first values. Date changes raise property-changed notifications,
 * and validation rejects a from date later than the to date.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using System.Reflection;
using System.Threading;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UICompanyDataAuditorHelper : UIObject<IUICompanyDataAuditorHelper>
	{
        /// <summary>
        /// The from date starts on the first day of the client's current month and the to date on
        /// today, e.g. today the 17th gives the 1st through the 17th.
        /// </summary>
        private DateTime _fromDate;
        private DateTime _toDate;

		/// <summary>
		/// Internal, so other code in the assembly can reach the dictionary directly; each option
		/// maps to one state.
		/// </summary>
		internal Dictionary<CompanyDataAuditorReviewOptions, CompanyDataAuditorReviewState> _reviewOptionsList;
        private string _releaseVersion;
        private string _lastBackupDate;
        private string _lastVerifiedDate;
        private string _endOfFinancialYear;
        private string _lockDate;
        private string _dataBaseName;
        /// <summary>
        /// Both library formats join server, port and path as server:port*path and are the same
        /// text, so local and remote servers give identical strings.
        /// </summary>
        private const string LocationMyComputer = "{0}";
        private const string LocationMyLibrary = "{0}:{1}*{2}";
        private const string LocationNetworkLibrary = "{0}:{1}*{2}";
        private const string LocationOnline = "Online";
        private const string LocationOffline = "Offline";
        private string _dataBaseLocation;

        public UICompanyDataAuditorHelper()
		{
			_fromDate = DateUtility.GetFirstDayOfThisMonth(DateUtility.TodayForClient());
		    _toDate = DateUtility.TodayForClient();
            _reviewOptionsList = new Dictionary<CompanyDataAuditorReviewOptions, CompanyDataAuditorReviewState>();
		}

        /// <summary>
        /// Hides the base Context with a cast; a base context that is not an
        /// ICompanyDataAuditorContext throws InvalidCastException, while null passes through.
        /// </summary>
        public new ICompanyDataAuditorContext Context
        {
            get { return (ICompanyDataAuditorContext) base.Context; }
        }

        [SecondaryValidationPropertyMapping("ToDate")]
        public DateTime FromDate
        {
            get { return _fromDate; }
            set
            {
                // Returning early on an equal value keeps the change notification from firing.
                if(_fromDate == value) return;
                _fromDate = value;
                InvokeUIPropertyChanged("FromDate");
            }
        }

        [SecondaryValidationPropertyMapping("FromDate")]
        public DateTime ToDate
        {
            get { return _toDate; }
            set
            {
                if(_toDate == value) return;
                _toDate = value;
                InvokeUIPropertyChanged("ToDate");
            }
        }

        public string ReleaseVersion
        {
            get
            {
                // The cache test is for empty, so a result that ends up empty is rebuilt on the
                // next read.
                if (string.IsNullOrEmpty(_releaseVersion))
                {
                    _releaseVersion = "";
                    if (Context != null)
                    {
                        // With a Context, the region's localised full name and a space go in front
                        // of the version.
                        _releaseVersion = Context.ComplianceRegion.GetLocalisedText(Context.ProductProfile, "FullName") + " ";
                    }
                    // GetEntryAssembly can be null, e.g. when called from unmanaged code, so the
                    // executing assembly is used instead.
                    var assembly = System.Reflection.Assembly.GetEntryAssembly() ?? System.Reflection.Assembly.GetExecutingAssembly();
                    // A null Version appends nothing and leaves only the region prefix.
                    _releaseVersion += assembly.GetName().Version?.ToString();
                }
                return _releaseVersion;
            }
        }

        public string LastBackupDate
        {
            get
            {
                if (string.IsNullOrEmpty(_lastBackupDate))
                {
                    // The fallback text is also used when there is no Context. It is cached, so it
                    // stays until ResetData even after a backup is recorded.
                    if (Context != null && Context.CompanySettings.LastBackupDate.HasValue)
                    {
                        _lastBackupDate = Context.CompanySettings.LastBackupDate.Value.ToShortDateString();
                    }
                    else
                    {
                        _lastBackupDate = "Never Backed Up";
                    }
                }
                return _lastBackupDate;
            }
        }

        public string LastVerifiedDate
        {
            get
            {
                if (string.IsNullOrEmpty(_lastVerifiedDate))
                {
                    if (Context != null && Context.CompanySettings.LastVerificationDate.HasValue)
                    {
                        _lastVerifiedDate = Context.CompanySettings.LastVerificationDate.Value.ToShortDateString();
                    }
                    else
                    {
                        _lastVerifiedDate = "Never Verified";
                    }
                }
                return _lastVerifiedDate;
            }
        }


        public string EndOfFinancialYear
        {
            get
            {
                if (string.IsNullOrEmpty(_endOfFinancialYear))
                {
                    if (Context != null)
                    {
                        // LastFiscalMonth is 1-based against the culture's month names, so 6 picks
                        // MonthNames[5], the sixth month. A value of 0 throws
                        // IndexOutOfRangeException. With no Context the field stays null and is
                        // retried on the next read.
                        var culture = Thread.CurrentThread.CurrentUICulture;
                        _endOfFinancialYear =
                            culture.DateTimeFormat.MonthNames[Context.AccountingProperties.LastFiscalMonth - 1] +
                            " " + Context.AccountingProperties.CurrentFiscalYear;
                    }
                }
                return _endOfFinancialYear;
            }
        }

        public string LockDate
        {
            get
            {
                if (string.IsNullOrEmpty(_lockDate))
                {
                    // A lock date is shown only when period locking is on and a date is set; both
                    // other cases give "Not Selected".
                    if (Context != null && Context.CompanyPreferences.LockPeriods)
                    {
                        if (Context.CompanyPreferences.LockDate.HasValue)
                            _lockDate = Context.CompanyPreferences.LockDate.Value.ToShortDateString();
                        else
                        {
                            _lockDate = "Not Selected";
                        }
                    }
                    else
                    {
                        _lockDate = "Not Selected";
                    }
                }
                return _lockDate;
            }
        }


        public string DataBaseName
        {
            get
            {
                // The name stays null while no connection exists, so it is looked up again on
                // later reads.
                if (string.IsNullOrEmpty(_dataBaseName) && Context != null)
                {
                    var connection = Context.Connection;
                    if (connection != null)
                    {
                        _dataBaseName = Context.Connection.Database;
                    }
                }
                return _dataBaseName;
            }
        }

        public string DataBaseLocation
        {
            get
            {
                if (string.IsNullOrEmpty(_dataBaseLocation))
                {
                    var connection = Context != null ? Context.Connection : null;
                    if (connection != null)
                    {
                        // In in-process or network mode, a server other than the LocalDb instance
                        // gives server:port*path, while a missing server or LocalDb gives only the
                        // library path. Any other mode reports Online.
                        if (connection.IsForInProcOrNetworkMode)
                        {
                            if (connection.Server != null && !string.Equals(connection.Server, @"(LocalDb)\MSSQLLocalDB", StringComparison.OrdinalIgnoreCase))
                            {
                                if (NetworkUtility.IsLocalConnection(connection.Server))
                                {
                                    _dataBaseLocation = string.Format(LocationMyLibrary, connection.Server, connection.PortNo, connection.LibraryPath);
                                }
                                else
                                {
                                    _dataBaseLocation = string.Format(LocationNetworkLibrary, connection.Server, connection.PortNo, connection.LibraryPath);
                                }
                            }
                            else
                            {
                                _dataBaseLocation = string.Format(LocationMyComputer, connection.LibraryPath);
                            }
                        }
                        else
                        {
                            _dataBaseLocation = LocationOnline;
                        }
                    }
                }
                return _dataBaseLocation;
            }
        }

        /// <summary>
        /// Clears three caches so they recompute on the next read. Context is used without a null
        /// check here, so it must be set.
        /// </summary>
        public void ResetData()
	    {
            _lastBackupDate = null;
            _lastVerifiedDate = null;
            _lockDate = null;
            Context.ResetCachedObjects();        
	    }



        /// <summary>
        /// A dictionary of option states
        /// </summary>
        public Dictionary<CompanyDataAuditorReviewOptions, CompanyDataAuditorReviewState> ReviewOptionsList
        { get { return _reviewOptionsList; } }


        /// <summary>
        /// Adds the option or overwrites it, so setting it twice keeps the last state.
        /// </summary>
        public void SetReviewOptionState(CompanyDataAuditorReviewOptions option, CompanyDataAuditorReviewState state)
        {
            if (_reviewOptionsList.ContainsKey(option))
            {
                _reviewOptionsList[option] = state;
            }
            else
            {
                _reviewOptionsList.Add(option, state);
            }
        }

		#region Validation

		/// <summary>
		/// Builds on the base results, then checks the range. If FromDate is after ToDate, an
		/// UnacceptableRangeDate error goes on the wrapped property name, or on ToDate when none is
		/// given. Otherwise both dates get a Valid result.
		/// </summary>
		protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
		{
			List<IUIValidationResult> extendedResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

			if (FromDate > ToDate)
			{
				// E.g. from the 10th to the 5th with no wrapped name puts the error on ToDate.
				string propertyName = string.IsNullOrEmpty(wrappedPropertyName) ? "ToDate" : wrappedPropertyName;
				extendedResults.Add(new UIValidationResult(this, propertyName, Severity.Error, UIValidationCode.UnacceptableRangeDate));
			}
			else
			{
				extendedResults.Add(new UIValidationResult(this, "FromDate", Severity.Valid));
				extendedResults.Add(new UIValidationResult(this, "ToDate", Severity.Valid));
			}

			return extendedResults;
		}

		#endregion
	}
}
