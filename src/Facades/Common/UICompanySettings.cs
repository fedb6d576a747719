/*
 * Exposes company settings to the UI layer, mostly as pass-through properties that read and write
 * the wrapped settings object. The default customer and supplier account records are cached as
 * account facades loaded through an account service taken from the context. The id properties and
 * the record properties keep that cache and the stored id in step. Enum-typed status properties
 * convert to and from integers held on the business object.
 */
using System;

using AR.Common.Diagnostics.ExceptionLogging;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities.General;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
	public class UICompanySettings : UIObject<IIntCompanySettings>, IUICompanySettings
	{
		/// <summary>
		/// Lazily filled caches; null means the record is loaded from the stored id on the next
		/// read.
		/// </summary>
		protected UIAccount defaultCustomerAccountRecord;
		protected UIAccount defaultSupplierAccountRecord;

		public UICompanySettings(IIntCompanySettings preferences)
			: base(preferences)
		{
		}

		/// <summary>
		/// Pass-through properties like this one keep no copy, so a value that is set is visible at
		/// once through the business object.
		/// </summary>
		public bool DisplayFormFilter
		{
			get { return BusinessObject.DisplayFormFilter; }
			set { BusinessObject.DisplayFormFilter = value; }
		}

		/// <summary>
		/// Always reads false, and the setter discards its value, so nothing is stored.
		/// IdentifyAgeByMthNumber behaves the same way.
		/// </summary>
		public bool LimitCreditType
		{
			get { return false; }
			set { }
		}

		public string GeneralAccountingPrefix
		{
			get { return BusinessObject.GeneralAccountingPrefix; }
			set { BusinessObject.GeneralAccountingPrefix = value; }
		}

		public string CashReceiptPrefix
		{
			get { return BusinessObject.CashReceiptPrefix; }
			set { BusinessObject.CashReceiptPrefix = value; }
		}

		public string InventoryPrefix
		{
			get { return BusinessObject.InventoryPrefix; }
			set { BusinessObject.InventoryPrefix = value; }
		}

		public bool Purge13
		{
			get { return BusinessObject.Purge13; }
			set { BusinessObject.Purge13 = value; }
		}

		public string BackupDirName
		{
			get { return BusinessObject.BackupDirName; }
			set { BusinessObject.BackupDirName = value; }
		}

		public int LastCashReceiptNumber
		{
			get { return BusinessObject.LastCashReceiptNumber; }
			set { BusinessObject.LastCashReceiptNumber = value; }
		}

		public int LastSaleInvoiceNumber
		{
			get { return BusinessObject.LastSaleInvoiceNumber; }
			set { BusinessObject.LastSaleInvoiceNumber = value; }
		}

		public DateTime? PurgeDate
		{
			get { return BusinessObject.PurgeDate; }
			set { BusinessObject.PurgeDate = value; }
		}

		public DateTime? LastBackupDate
		{
			get { return BusinessObject.LastBackupDate; }
			set { BusinessObject.LastBackupDate = value; }
		}

		public bool IdentifyAgeByMthNumber
		{
			get { return false; }
			set { }
		}

		/// <summary>
		/// Setting this id clears the cached DefaultCustomerAccountRecord, which is reloaded
		/// from the stored id on the next read.
		/// </summary>
		public int? DefaultCustomerAccountRecordId
		{
			get { return BusinessObject.DefaultCustomerAccountRecordId; }
			set { BusinessObject.DefaultCustomerAccountRecordId = value; defaultCustomerAccountRecord = null; }
		}

		/// <summary>
		/// Each access asks Context for a service, and each caller below uses it for a single
		/// lookup.
		/// </summary>
		private IAccountService AccountService
			=> Context.CreateService<IAccountService>(false);

		public UIAccount DefaultCustomerAccountRecord
		{
			get
			{
				// A null stored id becomes 0 through GetValueOrDefault before the lookup. If the
				// built facade is null, the cache stays empty and the next read looks it up again.
				if (defaultCustomerAccountRecord == null)
				{
					var accountRecord = AccountService.GetItemById(BusinessObject.DefaultCustomerAccountRecordId.GetValueOrDefault());
					defaultCustomerAccountRecord = BuildUIObject<IAccount, UIAccount>(accountRecord);
				}
				return defaultCustomerAccountRecord;
			}
			set
			{
				// A non-null value is cached and its Id is written back, so the record and the
				// stored id match without another lookup.
				if (value != null)
				{
					defaultCustomerAccountRecord = value;
					BusinessObject.DefaultCustomerAccountRecordId = value.Id;
					return;
				}
				// Assigning null does not clear the stored id; the record is reloaded from it
				// instead. For example, with stored id 7, setting null leaves the id at 7 and
				// caches a fresh facade for account 7.
				var accountRecord = AccountService.GetItemById(BusinessObject.DefaultCustomerAccountRecordId.GetValueOrDefault());
				defaultCustomerAccountRecord = BuildUIObject<IAccount, UIAccount>(accountRecord);
			}
		}

		/// <summary>
		/// Setting this id clears the cached DefaultSupplierAccountRecord as well.
		/// </summary>
		public int? DefaultSupplierAccountRecordId
		{
			get { return BusinessObject.DefaultSupplierAccountRecordId; }
			// Mirrors the customer id setter: the supplier cache is dropped so the next read
			// follows the new id.
			set { BusinessObject.DefaultSupplierAccountRecordId = value; defaultSupplierAccountRecord = null; }
		}

		public UIAccount DefaultSupplierAccountRecord
		{
			get
			{
				// Same lazy load as the customer record, using the supplier id, where null is
				// again looked up as 0.
				if (defaultSupplierAccountRecord == null)
				{
					var accounrRecord = AccountService.GetItemById(BusinessObject.DefaultSupplierAccountRecordId.GetValueOrDefault());
					defaultSupplierAccountRecord = BuildUIObject<IAccount, UIAccount>(accounrRecord);
				}
				return defaultSupplierAccountRecord;
			}
			set
			{
				// As with the customer record, a non-null value updates both the cache and the
				// stored id together.
				if (value != null)
				{
					defaultSupplierAccountRecord = value;
					BusinessObject.DefaultSupplierAccountRecordId = value.Id;
					return;
				}
				// Null reloads the supplier record from the id already stored and leaves that id
				// unchanged.
				var accounrRecord = AccountService.GetItemById(BusinessObject.DefaultSupplierAccountRecordId.GetValueOrDefault());
				defaultSupplierAccountRecord = BuildUIObject<IAccount, UIAccount>(accounrRecord);
			}
		}

		public short DefaultSaleLayout
		{
			get { return BusinessObject.DefaultSaleLayout; }
			set { BusinessObject.DefaultSaleLayout = value; }
		}

		public short DefaultPurchaseLayout
		{
			get { return BusinessObject.DefaultPurchaseLayout; }
			set { BusinessObject.DefaultPurchaseLayout = value; }
		}

		public int? DefaultCustomerPaymentMethodRecordId
		{
			get { return BusinessObject.DefaultCustomerPaymentMethodRecordId; }
			set { BusinessObject.DefaultCustomerPaymentMethodRecordId = value; }
		}

		public int? DefaultSupplierPaymentMethodRecordId
		{
			get { return BusinessObject.DefaultSupplierPaymentMethodRecordId; }
			set { BusinessObject.DefaultSupplierPaymentMethodRecordId = value; }
		}

		public DateTime? PurgeSalesDate
		{
			get { return BusinessObject.PurgeSalesDate; }
			set { BusinessObject.PurgeSalesDate = value; }
		}

		public DateTime? PurgePurchasesDate
		{
			get { return BusinessObject.PurgePurchasesDate; }
			set { BusinessObject.PurgePurchasesDate = value; }
		}

		public DateTime? PurgeSaleDetailsDate
		{
			get { return BusinessObject.PurgeSaleDetailsDate; }
			set { BusinessObject.PurgeSaleDetailsDate = value; }
		}

		public DateTime? PurgePurchaseDetailsDate
		{
			get { return BusinessObject.PurgePurchaseDetailsDate; }
			set { BusinessObject.PurgePurchaseDetailsDate = value; }
		}

		/// <summary>
		/// Read-only; this class offers no way to change the format.
		/// </summary>
		public ICurrencyFormat LocalCurrencyFormat => BusinessObject.LocalCurrencyFormat;

		/// <summary>
		/// Seven flags, one per weekday from Sunday to Saturday, each passed straight through to
		/// the business object.
		/// </summary>
		public bool IsSundayBusinessDay
		{
			get { return BusinessObject.IsSundayBusinessDay; }
			set { BusinessObject.IsSundayBusinessDay = value; }
		}

		public bool IsMondayBusinessDay
		{
			get { return BusinessObject.IsMondayBusinessDay; }
			set { BusinessObject.IsMondayBusinessDay = value; }
		}

		public bool IsTuesdayBusinessDay
		{
			get { return BusinessObject.IsTuesdayBusinessDay; }
			set { BusinessObject.IsTuesdayBusinessDay = value; }
		}
		public bool IsWednesdayBusinessDay
		{
			get { return BusinessObject.IsWednesdayBusinessDay; }
			set { BusinessObject.IsWednesdayBusinessDay = value; }
		}

		public bool IsThursdayBusinessDay
		{
			get { return BusinessObject.IsThursdayBusinessDay; }
			set { BusinessObject.IsThursdayBusinessDay = value; }
		}

		public bool IsFridayBusinessDay
		{
			get { return BusinessObject.IsFridayBusinessDay; }
			set { BusinessObject.IsFridayBusinessDay = value; }
		}

		public bool IsSaturdayBusinessDay
		{
			get { return BusinessObject.IsSaturdayBusinessDay; }
			set { BusinessObject.IsSaturdayBusinessDay = value; }
		}

		/// <summary>
		/// The UI name maps onto the business object's LastPurchInvoiceNumber.
		/// </summary>
		public int LastPurchaseInvoiceNumber
		{
			get { return BusinessObject.LastPurchInvoiceNumber; }
			set { BusinessObject.LastPurchInvoiceNumber = value; }
		}

		public DateTime? LastVerificationDate
		{
			get { return BusinessObject.LastVerificationDate; }
			set { BusinessObject.LastVerificationDate = value; }
		}

		public DateTime? BankFeedLastRequest
		{
			get { return BusinessObject.BankFeedLastRequest; }
			set { BusinessObject.BankFeedLastRequest = value; }
		}

		/// <summary>
		/// The status is stored as an int and cast without a range check, so an unmapped number
		/// comes back as an undefined enum value.
		/// </summary>
		public LiveSuperServiceRegisterStatus SuperStatus
		{
			get { return (LiveSuperServiceRegisterStatus)BusinessObject.SuperStatus; }
			set { BusinessObject.SuperStatus = (int)value; }
		}

		/// <summary>
		/// Same int-to-enum conversion as SuperStatus, backed by SuperServiceStatus.
		/// </summary>
		public LiveSuperServiceAvailabilityStatus SuperServiceAvailabilityStatus
		{
			get { return (LiveSuperServiceAvailabilityStatus)BusinessObject.SuperServiceStatus; }
			set { BusinessObject.SuperServiceStatus = (int)value; }
		}

		public DateTime? SmartBillsLastRequest
		{
			get { return BusinessObject.SmartBillsLastRequest; }
			set { BusinessObject.SmartBillsLastRequest = value; }
		}

		/// <summary>
		/// Read-only value derived from the business object's ChangeCtr through ToUlong; there is
		/// no setter.
		/// </summary>
		public ulong RowVersion => BusinessObject.ChangeCtr.ToUlong();
	}
}
