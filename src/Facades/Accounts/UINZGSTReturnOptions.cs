/*
 * Wraps NZ GST return options for editing. The reporting date, frequency, basis and 13-period flag
 * pass straight through to the business object. The two tax adjustment accounts are held as
 * UIAccount objects, built lazily from their stored IDs and written back as IDs when set. FromDate
 * and ToDate derive the return's date range from LastReportingDate and ReportingFrequency. The
 * validation override checks that range against a fixed cutoff date and then adds either
 * notifications on both inputs or an error on one.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using System;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Base.ActionHandler;
using VALNEVIK.Huxley.UI.API.Base.UIActionMenu;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UINZGSTReturnOptions : UIObject<INZGSTReturnOptions>
	{
		public UINZGSTReturnOptions(INZGSTReturnOptions options)
			: base(options) { }

		/// <summary>
		/// The two SecondaryValidationPropertyMapping attributes name each other, pairing
		/// LastReportingDate with ReportingFrequency. FromDate depends on both, and the validation
		/// override reports on both.
		/// </summary>
		[SecondaryValidationPropertyMapping("ReportingFrequency")]
		public DateTime LastReportingDate
		{
			get { return BusinessObject.LastReportingDate; }
			set { BusinessObject.LastReportingDate = value; }
		}

        public bool Is13PeriodIncluded
        {
            get { return BusinessObject.Is13PeriodIncluded; }
            set { BusinessObject.Is13PeriodIncluded = value; }
        }

		[SecondaryValidationPropertyMapping("LastReportingDate")]
        public NZGSTReportingPeriod ReportingFrequency
		{
            get { return BusinessObject.ReportingFrequency; }
            set { BusinessObject.ReportingFrequency = value; }
		}

        public NZGSTAccountingBasis ReportingBasis
		{
            get { return BusinessObject.ReportingBasis; }
            set { BusinessObject.ReportingBasis = value; }
		}

        /// <summary>
        /// Cache for the output adjustment account. The getter fills it from
        /// GSTOutputTaxAdjustmentAccountId on first read and keeps it afterward. A later change to
        /// that ID made directly on the business object is therefore not reflected here until the
        /// setter runs. If BuildUIObject returns null, the cache stays empty and the build is
        /// repeated on the next read.
        /// </summary>
        UIAccount _gstOutputTaxAdjustmentAccount;
		public UIAccount GSTOutputTaxAdjustmentAccount
		{
			get
			{
                if (_gstOutputTaxAdjustmentAccount == null)
                    _gstOutputTaxAdjustmentAccount = BuildUIObject<Huxley.API.Services.Entities.IAccountService, Huxley.API.Entities.IAccount, UIAccount>(BusinessObject.GSTOutputTaxAdjustmentAccountId);

                return _gstOutputTaxAdjustmentAccount;
			}
			set
			{
                _gstOutputTaxAdjustmentAccount = value;
				// The cache and the stored ID are updated together. Assigning null clears the ID
				// rather than leaving the previous account in place.
				if (value != null)
					BusinessObject.GSTOutputTaxAdjustmentAccountId = value.Id;
				else
                    BusinessObject.GSTOutputTaxAdjustmentAccountId = null;
			}
		}

        /// <summary>
        /// Uses the same lazy cache and write-back as the output account, keyed on
        /// GSTInputTaxAdjustmentAccountId.
        /// </summary>
        UIAccount _gstInputTaxAdjustmentAccount;
		public UIAccount GSTInputTaxAdjustmentAccount
		{
			get
			{
                if (_gstInputTaxAdjustmentAccount == null)
                    _gstInputTaxAdjustmentAccount = BuildUIObject<Huxley.API.Services.Entities.IAccountService, Huxley.API.Entities.IAccount, UIAccount>(BusinessObject.GSTInputTaxAdjustmentAccountId);

                return _gstInputTaxAdjustmentAccount;
			}
			set
			{
                _gstInputTaxAdjustmentAccount = value;
				if (value != null)
					BusinessObject.GSTInputTaxAdjustmentAccountId = value.Id;
				else
					BusinessObject.GSTInputTaxAdjustmentAccountId = null;
			}
		}

		/// <summary>
		/// Starts from the date DateUtility.GetFirstDayOfThisMonth returns for LastReportingDate.
		/// It then moves back by the frequency's numeric value minus one months. Example: if that
		/// date is the first of month 6, a frequency value of 2 gives AddMonths(-1), which is the
		/// first of month 5. A value of 1 gives AddMonths(0) and keeps month 6.
		/// </summary>
		public DateTime FromDate
		{
			get
			{
                return DateUtility.GetFirstDayOfThisMonth(LastReportingDate).AddMonths(-((int)ReportingFrequency - 1));
			}
		}

		/// <summary>
		/// Only the year and month of LastReportingDate reach DateUtility.GetMonthEndDay, so its
		/// day and time do not affect the result.
		/// </summary>
		public DateTime ToDate
		{
			get
			{
                return DateUtility.GetMonthEndDay(LastReportingDate.Year, LastReportingDate.Month);
			}
		}

		/// <summary>
		/// Copies the base class results into a new list and appends the GST period checks to that
		/// copy.
		/// </summary>
		protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
		{
			List<IUIValidationResult> uiValidationResults =
				new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            // A ReportingFrequency cast from 99 returns the base results with no period checks
            // added.
            if (ReportingFrequency == (NZGSTReportingPeriod)99)
                return uiValidationResults;

            // The range straddles the cutoff when FromDate is before it and ToDate is on or after
            // it. If it does not straddle, both LastReportingDate and ReportingFrequency get a
            // Notification with UndefindedErrorCode. If it does straddle, a single Error with
            // NZGSTReturnPeriodCannotbeValidinBothPeriods is added.
            if (!((FromDate < new DateTime(2010, 10, 1) && ToDate >= new DateTime(2010, 10, 1))))
            {
                uiValidationResults.Add(new UIValidationResult(this, nameof(LastReportingDate), Huxley.API.Core.Validation.Severity.Notification, UIValidationCode.UndefindedErrorCode));
                uiValidationResults.Add(new UIValidationResult(this, nameof(ReportingFrequency), Huxley.API.Core.Validation.Severity.Notification, UIValidationCode.UndefindedErrorCode));
            }
            else
			{
				// The error is attached to wrappedPropertyName when it is non-empty, and to
				// LastReportingDate otherwise.
				string propertyName = string.IsNullOrEmpty(wrappedPropertyName) ? nameof(LastReportingDate) : wrappedPropertyName;
                uiValidationResults.Add(new UIValidationResult(this, propertyName, Huxley.API.Core.Validation.Severity.Error, UIValidationCode.NZGSTReturnPeriodCannotbeValidinBothPeriods));
			}

			return uiValidationResults;
		}
	}
}
