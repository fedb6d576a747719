/*
 * A preferences facade that passes its settings straight through to the wrapped IUserPreferences
 * record, with no caching or notification in these accessors. Getters read, and setters write, the
 * record field of the same name. RoundTimerCalculatedTimeAction is different: it reads a stored
 * Null as Up. RowVersion is also different: it is read-only and converts the record's change
 * counter to an unsigned value on every read.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities.General;

namespace VALNEVIK.Huxley.UI.Model.Facades.Users
{
	public class UIUserPreferences : UIObject<IUserPreferences>, IUIUserPreferences, IUIContextInjector
	{
		/// <summary>
		/// The record is handed to the base class, and every accessor below reads it back through
		/// BusinessObject and dereferences it directly.
		/// </summary>
		public UIUserPreferences(IUserPreferences preferences) : base(preferences)
		{
		}

		#region Transaction Preferences

		/// <summary>
		/// The flag and its action are separate record fields and are not linked here; setting one
		/// leaves the other exactly as stored.
		/// </summary>
		public bool AutoOnNewSale
		{
			get { return BusinessObject.AutoOnNewSale; }
			set { BusinessObject.AutoOnNewSale = value; }
		}
		

		public PreferencesAutomaticallyAction AutoOnNewSaleAction
		{
			get { return BusinessObject.AutoOnNewSaleAction; }
			set { BusinessObject.AutoOnNewSaleAction = value; }
		}
		

		/// <summary>
		/// The purchase settings use the same flag-and-action pairing as the sale settings, each
		/// stored independently in the record.
		/// </summary>
		public bool AutoOnNewPurchase
		{
			get { return BusinessObject.AutoOnNewPurchase; }
			set { BusinessObject.AutoOnNewPurchase = value; }
		}
		

		public PreferencesAutomaticallyAction AutoOnNewPurchaseAction
		{
			get { return BusinessObject.AutoOnNewPurchaseAction; }
			set { BusinessObject.AutoOnNewPurchaseAction = value; }
		}
		

		public bool ApplyCustomerPaymentsToOldestInvoice
		{
			get { return BusinessObject.ApplyCustomerPaymentsToOldestInvoice; }
			set { BusinessObject.ApplyCustomerPaymentsToOldestInvoice = value; }
		}

		public bool ApplyPaymentsToOldestBill
		{
			get { return BusinessObject.ApplyPaymentsToOldestBill ; }
			set { BusinessObject.ApplyPaymentsToOldestBill  = value; }
		}

		public bool WarnIfCustomerHasOutstandingCredit
		{
			get { return BusinessObject.WarnIfCustomerHasOutstandingCredit ; }
			set { BusinessObject.WarnIfCustomerHasOutstandingCredit  = value; }
		}

		public bool WarnIfSupplierOwesMe
		{
			get { return BusinessObject.WarnIfSupplierOwesMe ; }
			set { BusinessObject.WarnIfSupplierOwesMe  = value; }
		}

		public bool DefaultChequeAlreadyPrinted
		{
			get { return BusinessObject.DefaultChequeAlreadyPrinted ; }
			set { BusinessObject.DefaultChequeAlreadyPrinted  = value; }
		}

		public bool WarnBeforeRecordingPostDatedTransactions
		{
			get { return BusinessObject.WarnBeforeRecordingPostDatedTransactions ; }
			set { BusinessObject.WarnBeforeRecordingPostDatedTransactions  = value; }
		}

		/// <summary>
		/// Related billing-unit behaviour is held in UseTimeBillingAction; the two are written
		/// independently.
		/// </summary>
		public bool UseBillingUnitForActivitySlips
		{
			get { return BusinessObject.UseBillingUnitForActivitySlips ; }
			set { BusinessObject.UseBillingUnitForActivitySlips  = value; }
		}
		

		/// <summary>
		/// This flag, RoundTimerCalculatedTimeAction and RoundTimerCalculatedTimeIncrements are
		/// three separate record fields, and nothing here validates them against each other.
		/// </summary>
		public bool RoundTimerCalculatedTime
		{
			get { return BusinessObject.RoundTimerCalculatedTime ; }
			set { BusinessObject.RoundTimerCalculatedTime  = value; }
		}		

		public bool SearchCustomersById
		{
			get { return BusinessObject.SearchCustomersById ; }
			set { BusinessObject.SearchCustomersById = value; }
		}

		public bool SearchAccountsByName
		{	    
			get { return BusinessObject.SearchAccountsByName ; }
			set { BusinessObject.SearchAccountsByName  = value; }
		}

		public bool IncludeItemsonTimeBillingInvoices
		{
			get { return BusinessObject.IncludeItemsonTimeBillingInvoices ; }
			set { BusinessObject.IncludeItemsonTimeBillingInvoices = value; }
		}

		/// <summary>
		/// PrintPackingSlipsAction below is stored separately, so turning this flag off keeps the
		/// chosen action for when it is turned back on.
		/// </summary>
		public bool PrintPackingSlips
		{
			get { return BusinessObject.PrintPackingSlips ; }
			set { BusinessObject.PrintPackingSlips  = value; }
		}
		
		public PreferencesPrintPackingSlipsAction PrintPackingSlipsAction
		{
			get { return BusinessObject.PrintPackingSlipsAction ; }
			set { BusinessObject.PrintPackingSlipsAction  = value; }
		}

		public bool PrintLabelsWithSales
		{
			get { return BusinessObject.PrintLabelsWithSales ; }
			set { BusinessObject.PrintLabelsWithSales  = value; }
		}
		#endregion

		#region Properties
		
		public PreferencesTimeBillingUnitAction UseTimeBillingAction
		{
			get { return BusinessObject.UseTimeBillingAction; }
			set { BusinessObject.UseTimeBillingAction = value; }
		}
		
		public PreferencesRoundTimerCalculatedTimeAction RoundTimerCalculatedTimeAction
		{
			get
			{
				// A stored Null is read as Up, and any other stored action is returned unchanged.
				// For example, a record holding Null shows Up in the UI.
				return BusinessObject.RoundTimerCalculatedTimeAction == PreferencesRoundTimerCalculatedTimeAction.Null ? PreferencesRoundTimerCalculatedTimeAction.Up : BusinessObject.RoundTimerCalculatedTimeAction;
			}
			// The raw value is written as given, so storing Null succeeds but reads back as Up.
			set { BusinessObject.RoundTimerCalculatedTimeAction = value; }
		}
		
		/// <summary>
		/// Passed through without range checks, so zero or negative increments reach the record as
		/// given.
		/// </summary>
		public int RoundTimerCalculatedTimeIncrements
		{
			get { return BusinessObject.RoundTimerCalculatedTimeIncrements; }
			set { BusinessObject.RoundTimerCalculatedTimeIncrements = value; }
		}
		
	
		public bool SaveWindowSizes
		{
			get { return BusinessObject.SaveWindowSizes ; }
			set { BusinessObject.SaveWindowSizes = value; }
		}

		public bool ShowCurrencySymbols
		{
			get { return BusinessObject.ShowCurrencySymbols ; }
			set { BusinessObject.ShowCurrencySymbols = value; }
		}

		public bool EnterEmulatesTab
		{
			get { return BusinessObject.EnterEmulatesTab ; }
			set { BusinessObject.EnterEmulatesTab = value; }
		}
		
		public bool UseEasyFill
		{
			get { return BusinessObject.UseEasyFill ; }
			set { BusinessObject.UseEasyFill = value; }
		}
		
		public bool AutomaticRefreshLists
		{
			get { return BusinessObject.AutomaticRefreshLists ; }
			set { BusinessObject.AutomaticRefreshLists = value; }
		}
		
		public bool PromptForDataBackupOnClose
		{
			get { return BusinessObject.PromptForDataBackupOnClose ; }
			set { BusinessObject.PromptForDataBackupOnClose = value; }
		}
		
		public bool PromptForOldTaxTables
		{
			get { return BusinessObject.PromptForOldTaxTables ; }
			set { BusinessObject.PromptForOldTaxTables = value; }
		}
		
		public bool PromptForDataVerificationWhenOpening
		{
			get { return BusinessObject.PromptForDataVerificationWhenOpening ; }
			set { BusinessObject.PromptForDataVerificationWhenOpening = value; }
		}
		
		public bool UseInternetHelp
		{
			get { return BusinessObject.UseInternetHelp ; }
			set { BusinessObject.UseInternetHelp = value; }
		}
		
		public bool OpenWithToDoList
		{
			get { return BusinessObject.OpenWithToDoList ; }
			set { BusinessObject.OpenWithToDoList = value; }
		}

		public bool UseExpandableEntryFields
		{
			get { return BusinessObject.UseExpandableEntryFields ; }
			set { BusinessObject.UseExpandableEntryFields = value; }
		}
		
		public bool ShowSupplierInvoiceNumberInPayments
		{
			get { return BusinessObject.ShowSupplierInvoiceNumberInPayments ; }
			set { BusinessObject.ShowSupplierInvoiceNumberInPayments = value; }
		}
		
		public bool ShowCustomerPurchaseNumber
		{
			get { return BusinessObject.ShowCustomerPurchaseNumber ; }
			set { BusinessObject.ShowCustomerPurchaseNumber = value; }
		}

		public bool SearchItemsByName
		{
			get { return BusinessObject.SearchItemsByName ; }
			set { BusinessObject.SearchItemsByName = value; }
		}

		public bool ShowFieldHelp
		{
			get { return BusinessObject.ShowFieldHelp ; }
			set { BusinessObject.ShowFieldHelp = value; }
		}

		/// <summary>
		/// Read-only and recomputed on each access by converting ChangeCtr with ToUlong; nothing is
		/// cached, so it always reflects the record's current counter.
		/// </summary>
		public ulong RowVersion => BusinessObject.ChangeCtr.ToUlong();
		
		#endregion
	}
}
