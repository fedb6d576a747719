/*
 * Holds the criteria for a transaction search and lets a UI bind to them. Each new filter copies
 * its starting values from static "last updated" fields, so one instance can seed the next, and
 * the FromDate and ToDate setters write back to those statics. Search-type, ID and date setters
 * raise NeedToQuery while CurrentSearchType is SearchTypes.Accounts, and ForceQuery raises it on
 * demand. Most setters also raise PropertyChanged, gated by _raiseNotifications, which stays false
 * until the constructor ends and is cleared again while Merge copies another filter. The
 * Is...FilterComplete properties report whether a "single" search mode has the ID it needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Brivodex.Utilities;
using VALNEVIK.Brivodex.UI.API.Enums;
using JournalTransaction = VALNEVIK.Brivodex.API.SourceJournalType;
using System.ComponentModel;

namespace VALNEVIK.Brivodex.UI.Model.Facades.FindTransactions
{
    /// <summary>
    /// Bindable filter model whose getters hide stored IDs when the matching search type is an
    /// "all" mode, so switching modes away and back brings the earlier selection back.
    /// </summary>
    public class FindTransactionsSearchFilter : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by every instance in the process, these statics give each new filter its starting
        /// search modes; the constructor reads them but does not write them.
        /// </summary>
        private static AccountSearchTypes LastUpdatedAccountSearchType = AccountSearchTypes.SingleAccount;
        private static CardSearchTypes LastUpdatedCardSearchType = CardSearchTypes.SingleCard;
        private static ItemSearchTypes LastUpdatedItemSearchType = ItemSearchTypes.SingleItem;
        private static InvoiceSearchTypes LastUpdatedInvoiceSearchType = InvoiceSearchTypes.InvoiceNumber;
        private static BillSearchTypes LastUpdatedBillSearchType = BillSearchTypes.PurchaseOrderNumber;
        private static CategorySearchTypes LastUpdatedCategorySearchType = CategorySearchTypes.SingleCategory;
        private static JobSearchTypes LastUpdatedJobSearchType = JobSearchTypes.SingleJob;
        private static PayrollCategorySearchTypes LastUpdatedPayrollCategorySearchType = PayrollCategorySearchTypes.SinglePayrollCategory;
        /// <summary>
        /// Starting IDs for new filters; null means nothing is preselected.
        /// </summary>
        private static int? LastUpdatedAccountID = null;
        private static int? LastUpdatedCardID = null;
        private static int? LastUpdatedInvoiceID = null;
        private static int? LastUpdatedPurchaseOrderID = null;
        private static int? LastUpdatedPayrollCagegoryID = null;
        private static int? LastUpdatedEmployeeID = null;
        /// <summary>
        /// Set by the static constructor and then overwritten by every FromDate and ToDate change
        /// on any instance, so the next new filter reopens on the last range entered.
        /// </summary>
        private static DateTime? LastUpdatedFromDate;
        private static DateTime? LastUpdatedToDate;
        /// <summary>
        /// Starting journal value; SearchJournalType returns null for any value outside its six
        /// listed cases.
        /// </summary>
        private static JournalTransactions LastUpdatedSourceJournal = (JournalTransactions)(-1);
        private static FindTransactionYearEndType LastUpdatedTransactionYearEndType = FindTransactionYearEndType.All;
        /// <summary>
        /// Starting ID range, amount range and memo text; empty strings and nulls mean no bound.
        /// </summary>
        private static string LastUpdatedFromID = String.Empty;
        private static string LastUpdatedToID = String.Empty;
        private static decimal? LastUpdatedFromAmount = null;
        private static decimal? LastUpdatedToAmount = null;
        private static string LastUpdatedMemoPayee = string.Empty;

        /// <summary>
        /// Backing fields; the ID getters may return null in place of these values, so code inside
        /// the class that needs the stored ID must read the field itself.
        /// </summary>
        private AccountSearchTypes _accountSearchType;
        private CardSearchTypes _cardSearchType;
        private ItemSearchTypes _itemSearchType;
        private InvoiceSearchTypes _invoiceSearchType;
        private BillSearchTypes _billSearchType;
        private CategorySearchTypes _categorySearchType;
        private PayrollCategorySearchTypes _payrollCategorySearchType;
        private JobSearchTypes _jobSearchType;
        private int? _accountID;
        private int? _cardID;
        private int? _categoryID;
        private int? _payrollCategoryID;
        private int? _invoiceID;
        private int? _saleOrderID;
        private int? _billID;
        private int? _purchaseOrderID;
        private int? _itemID;
        private int? _jobID;
        private int? _employeeID;
        private DateTime? _fromDate;
        private DateTime? _toDate;
        private JournalTransactions _sourceJournal;
        private FindTransactionYearEndType _transactionYearEndType;
        private string _fromID;
        private string _toID;
        private decimal? _fromAmount;
        private decimal? _toAmount;
        private string _memoPayee;
        /// <summary>
        /// False while the constructor runs and during Merge, so those bulk assignments raise no
        /// PropertyChanged; NeedToQuery does not check this flag except in BillID.
        /// </summary>
        private bool _raiseNotifications;

        /// <summary>
        /// Runs once before the first instance is created, giving the default date range from the
        /// first day of the client's current month up to the client's today.
        /// </summary>
        static FindTransactionsSearchFilter()
        {
            LastUpdatedFromDate = DateUtility.GetFirstDayOfThisMonth(DateUtility.TodayForClient());
            LastUpdatedToDate = DateUtility.TodayForClient();
        }

        /// <summary>
        /// Copies the static defaults through the public setters so the date clamping applies; no
        /// handler can be attached yet, so neither event fires here, and ItemID, JobID, CategoryID,
        /// SaleOrderID and BillID start null.
        /// </summary>
        public FindTransactionsSearchFilter()
        {
            AccountSearchType = LastUpdatedAccountSearchType;
            CardSearchType = LastUpdatedCardSearchType;
            ItemSearchType = LastUpdatedItemSearchType;
            InvoiceSearchType = LastUpdatedInvoiceSearchType;
            BillSearchType = LastUpdatedBillSearchType;
            CategorySearchType = LastUpdatedCategorySearchType;
            JobSearchType = LastUpdatedJobSearchType;
            PayrollCategorySearchType = LastUpdatedPayrollCategorySearchType;
            AccountID = LastUpdatedAccountID;
            CardID = LastUpdatedCardID;
            InvoiceID = LastUpdatedInvoiceID;
            PurchaseOrderID = LastUpdatedPurchaseOrderID;
            PayrollCategoryID = LastUpdatedPayrollCagegoryID;
            EmployeeID = LastUpdatedEmployeeID;
            SourceJournal = LastUpdatedSourceJournal;
            TransactionYearEndType = LastUpdatedTransactionYearEndType;
            FromID = LastUpdatedFromID;
            ToID = LastUpdatedToID;
            FromAmount = LastUpdatedFromAmount;
            ToAmount = LastUpdatedToAmount;
            MemoPayee = LastUpdatedMemoPayee;
            // If LastUpdatedFromDate was set to null earlier, GetValueOrDefault yields
            // DateTime.MinValue, which the FromDate setter then raises to SqlDateTime.MinValue (1
            // Jan 1753).
            FromDate = LastUpdatedFromDate.GetValueOrDefault();
            // Unlike FromDate this passes null straight through, so a cleared ToDate stays null in
            // the new filter.
            ToDate = LastUpdatedToDate;
            // Turned on last so that only changes made after construction reach PropertyChanged.
            _raiseNotifications = true;
        }

        /// <summary>
        /// True unless the mode is SingleAccount with no account chosen; for example, SingleAccount
        /// with AccountID null gives false, and AllAccounts gives true because the getter returns
        /// null but the first operand already holds.
        /// </summary>
        public bool IsAccountFilterComplete
        {
            get { return (AccountSearchType != AccountSearchTypes.SingleAccount || AccountID.HasValue); }
        }

        /// <summary>
        /// Needs a CardID when CardSearchType is any of the five modes in IsSingleSearchType; any
        /// other mode is complete without one.
        /// </summary>
        public bool IsCardFilterComplete
        {
            get { return (!IsSingleSearchType() || CardID.HasValue); }
        }

        /// <summary>
        /// Same rule as the account check, keyed to SingleItem and ItemID.
        /// </summary>
        public bool IsItemFilterComplete
        {
            get { return (ItemSearchType != ItemSearchTypes.SingleItem || ItemID.HasValue); }
        }

        /// <summary>
        /// Same rule, keyed to SingleJob and JobID.
        /// </summary>
        public bool IsJobFilterComplete
        {
            get { return (JobSearchType != JobSearchTypes.SingleJob || JobID.HasValue); }
        }

        /// <summary>
        /// Same rule, keyed to SingleCategory and CategoryID.
        /// </summary>
        public bool IsCategoryFilterComplete
        {
            get { return (CategorySearchType != CategorySearchTypes.SingleCategory || CategoryID.HasValue); }
        }

        /// <summary>
        /// Complete for AllInvoices, or for InvoiceNumber or CustomerPurchaseOrderNumber when
        /// either InvoiceID or SaleOrderID has a value; any other InvoiceSearchTypes value yields
        /// false.
        /// </summary>
        public bool IsInvoiceFilterComplete
        {
            get
            {
                return ((InvoiceSearchType == InvoiceSearchTypes.InvoiceNumber &&
                        (InvoiceID.HasValue || SaleOrderID.HasValue)) ||
                        (InvoiceSearchType == InvoiceSearchTypes.CustomerPurchaseOrderNumber &&
                        (InvoiceID.HasValue || SaleOrderID.HasValue)) ||
                        (InvoiceSearchType == InvoiceSearchTypes.AllInvoices));
            }
        }

        /// <summary>
        /// Mirrors the invoice rule: AllBills is complete, while PurchaseOrderNumber and
        /// SupplierInvoiceNumber need BillID or PurchaseOrderID; any other value yields false.
        /// </summary>
        public bool IsBillFilterComplete
        {
            get
            {
                return ((BillSearchType == BillSearchTypes.PurchaseOrderNumber &&
                        (BillID.HasValue || PurchaseOrderID.HasValue)) ||
                        (BillSearchType == BillSearchTypes.SupplierInvoiceNumber &&
                        (BillID.HasValue || PurchaseOrderID.HasValue)) ||
                        (BillSearchType == BillSearchTypes.AllBills));
            }
        }

        /// <summary>
        /// Same rule as the account check, keyed to SinglePayrollCategory and PayrollCategoryID.
        /// </summary>
        public bool IsPayrollCategoryFilterComplete
        {
            get { return (PayrollCategorySearchType != PayrollCategorySearchTypes.SinglePayrollCategory || PayrollCategoryID.HasValue); }
        }

        /// <summary>
        /// Lists the card modes that search one card, including the Customer, Employee, Personal
        /// and Supplier kinds, so each of them needs a CardID before the card filter counts as
        /// complete.
        /// </summary>
        private bool IsSingleSearchType()
        {
            return new[] { CardSearchTypes.Customer, CardSearchTypes.Employee, CardSearchTypes.Personal, CardSearchTypes.Supplier, CardSearchTypes.SingleCard }.Contains(CardSearchType);
        }

        /// <summary>
        /// Each search-type setter follows the same pattern: it does nothing on an equal value,
        /// stores the new one, raises NeedToQuery in Accounts mode, then raises PropertyChanged if
        /// notifications are enabled.
        /// </summary>
        public AccountSearchTypes AccountSearchType
        {
            get { return _accountSearchType; }
            set
            {
                if (_accountSearchType != value)
                {
                    _accountSearchType = value;
                    // Every search-type and ID setter tests SearchTypes.Accounts here, whichever
                    // category it belongs to.
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                    // Checked after NeedToQuery, so a query handler runs before bound controls
                    // hear of the change.
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("AccountSearchType"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changing this also changes what CardID returns and which modes IsCardFilterComplete
        /// treats as needing a card.
        /// </summary>
        public CardSearchTypes CardSearchType
        {
            get { return _cardSearchType; }
            set
            {
                if (_cardSearchType != value)
                {
                    _cardSearchType = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("CardSearchType"));
                        }
                    }
                }
            }
        }

        public ItemSearchTypes ItemSearchType
        {
            get { return _itemSearchType; }
            set
            {
                if (_itemSearchType != value)
                {
                    _itemSearchType = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("ItemSearchType"));
                        }
                    }
                }
            }
        }

        public CategorySearchTypes CategorySearchType
        {
            get { return _categorySearchType; }
            set
            {
                if (_categorySearchType != value)
                {
                    _categorySearchType = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("CategorySearchType"));
                        }
                    }
                }
            }
        }

        public JobSearchTypes JobSearchType
        {
            get { return _jobSearchType; }
            set
            {
                if (_jobSearchType != value)
                {
                    _jobSearchType = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("JobSearchType"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changing this also changes what both InvoiceID and SaleOrderID return.
        /// </summary>
        public InvoiceSearchTypes InvoiceSearchType
        {
            get { return _invoiceSearchType; }
            set
            {
                if (_invoiceSearchType != value)
                {
                    _invoiceSearchType = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("InvoiceSearchType"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changing this also changes what both BillID and PurchaseOrderID return.
        /// </summary>
        public BillSearchTypes BillSearchType
        {
            get { return _billSearchType; }
            set
            {
                if (_billSearchType != value)
                {
                    _billSearchType = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("BillSearchType"));
                        }
                    }
                }
            }
        }

        public PayrollCategorySearchTypes PayrollCategorySearchType
        {
            get { return _payrollCategorySearchType; }
            set
            {
                if (_payrollCategorySearchType != value)
                {
                    _payrollCategorySearchType = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("PayrollCategorySearchType"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null while AllAccounts is selected but keeps _accountID, so switching back to a
        /// single-account mode restores the earlier choice; the setter compares the stored field,
        /// not the masked value.
        /// </summary>
        public int? AccountID
        {
            // ID setters raise NeedToQuery but never PropertyChanged, so a bound view learns of an
            // ID change only by re-reading it.
            get { return (AccountSearchType == AccountSearchTypes.AllAccounts) ? null : _accountID; }
            set
            {
                if (_accountID != value)
                {
                    _accountID = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        public int? CardID
        {
            get { return (CardSearchType == CardSearchTypes.AllCards) ? null : _cardID; }
            set
            {
                if (_cardID != value)
                {
                    _cardID = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        public int? ItemID
        {
            get { return (ItemSearchType == ItemSearchTypes.AllItems) ? null : _itemID; }
            set
            {
                if (_itemID != value)
                {
                    _itemID = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        public int? JobID
        {
            get { return (JobSearchType == JobSearchTypes.AllJobs) ? null : _jobID; }
            set
            {
                if (_jobID != value)
                {
                    _jobID = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        public int? CategoryID
        {
            get { return (CategorySearchType == CategorySearchTypes.AllCategories) ? null : _categoryID; }
            set
            {
                if (_categoryID != value)
                {
                    _categoryID = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        public int? InvoiceID
        {
            get { return (InvoiceSearchType == InvoiceSearchTypes.AllInvoices) ? null : _invoiceID; }
            set
            {
                if (_invoiceID != value)
                {
                    _invoiceID = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Masked by InvoiceSearchType, the same as InvoiceID; either one satisfies
        /// IsInvoiceFilterComplete in the number-based modes.
        /// </summary>
        public int? SaleOrderID
        {
            get { return (InvoiceSearchType == InvoiceSearchTypes.AllInvoices) ? null : _saleOrderID; }
            set
            {
                if (_saleOrderID != value)
                {
                    _saleOrderID = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Masked by BillSearchType, the same as BillID.
        /// </summary>
        public int? PurchaseOrderID
        {
            get { return (BillSearchType == BillSearchTypes.AllBills) ? null : _purchaseOrderID; }
            set
            {
                if (_purchaseOrderID != value)
                {
                    _purchaseOrderID = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other ID setters, this one stores the value without an equality check, and
        /// NeedToQuery fires only when notifications are enabled, so assigning BillID during Merge
        /// raises no query.
        /// </summary>
        public int? BillID
        {
            get { return (BillSearchType == BillSearchTypes.AllBills) ? null : _billID; }
            set
            {
                _billID = value;
                if (CurrentSearchType == SearchTypes.Accounts)
                {
                    if (NeedToQuery != null && _raiseNotifications)
                    {
                        NeedToQuery(this, EventArgs.Empty);
                    }
                }
            }
        }

        public int? PayrollCategoryID
        {
            get { return (PayrollCategorySearchType == PayrollCategorySearchTypes.AllPayrollCategories) ? null : _payrollCategoryID; }
            set
            {
                if (_payrollCategoryID != value)
                {
                    _payrollCategoryID = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Not masked by any search type; the getter always returns the stored value.
        /// </summary>
        public int? EmployeeID
        {
            get { return _employeeID; }
            set
            {
                if (_employeeID != value)
                {
                    _employeeID = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Non-null values outside the SqlDateTime range are clamped to its bounds, with the
        /// incoming Kind passed to DateUtility.ToKind; for example, a year-1600 date is stored as 1
        /// Jan 1753 in place of the entered value.
        /// </summary>
        public DateTime? FromDate
        {
            get { return _fromDate; }
            set
            {
                if (_fromDate != value)
                {
                    if (value != null)
                    {
                        _fromDate = (DateTime?)value;

                        // The bound checks compare against the original value, so at most one of
                        // the two replacements applies.
                        if(System.Data.SqlTypes.SqlDateTime.MinValue.Value > (DateTime)value)
                            _fromDate = DateUtility.ToKind(System.Data.SqlTypes.SqlDateTime.MinValue.Value, value.Value.Kind);

                        if (System.Data.SqlTypes.SqlDateTime.MaxValue.Value < (DateTime)value)
                            _fromDate = DateUtility.ToKind(System.Data.SqlTypes.SqlDateTime.MaxValue.Value, value.Value.Kind);
                    }
                    else { _fromDate = value; }

                    // Stores the unclamped value, so a later new filter receives the raw date and
                    // clamps it again in its own constructor.
                    LastUpdatedFromDate = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                }
                // This sits outside the change check, so PropertyChanged for FromDate is raised on
                // every assignment while notifications are enabled, even when the value is equal;
                // ToDate raises it only on a real change.
                if (_raiseNotifications)
                {
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("FromDate"));
                    }
                }
            }
        }

        /// <summary>
        /// Clamped and written back to LastUpdatedToDate the same way as FromDate.
        /// </summary>
        public DateTime? ToDate
        {
            get { return _toDate; }
            set
            {
                if (_toDate != value)
                {
                    if (value != null)
                    {
                        _toDate = (DateTime?)value;

                        if (System.Data.SqlTypes.SqlDateTime.MinValue.Value > (DateTime)value)
                            _toDate = DateUtility.ToKind(System.Data.SqlTypes.SqlDateTime.MinValue.Value, value.Value.Kind);

                        if (System.Data.SqlTypes.SqlDateTime.MaxValue.Value < (DateTime)value)
                            _toDate = DateUtility.ToKind(System.Data.SqlTypes.SqlDateTime.MaxValue.Value, value.Value.Kind);
                    }
                    else { _toDate = value; }

                    LastUpdatedToDate = value;
                    if (CurrentSearchType == SearchTypes.Accounts)
                    {
                        if (NeedToQuery != null)
                        {
                            NeedToQuery(this, EventArgs.Empty);
                        }
                    }
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("ToDate"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hands the nullable ToDate to DateUtility.GetEndOfDay, so the upper bound of a search can
        /// cover the whole final day.
        /// </summary>
        public DateTime? ToDateEndOfDay
        {
            get { return DateUtility.GetEndOfDay(ToDate); }
        }

        /// <summary>
        /// Converts the UI journal enum to the API SourceJournalType for the six listed cases;
        /// every other value, including the -1 start value if it is not one of them, returns null.
        /// </summary>
        public JournalTransaction? SearchJournalType
        {
            get
            {
                JournalTransaction? filterJournalType = null;
                switch (SourceJournal)
                {
                    case JournalTransactions.Receipt:
                        filterJournalType = JournalTransaction.Receipt;
                        break;
                    case JournalTransactions.Spend:
                        filterJournalType = JournalTransaction.Spend;
                        break;
                    case JournalTransactions.General:
                        filterJournalType = JournalTransaction.General;
                        break;
                    case JournalTransactions.Payroll:
                        filterJournalType = JournalTransaction.Payroll;
                        break;
                    case JournalTransactions.Sale:
                        filterJournalType = JournalTransaction.Sale;
                        break;
                    case JournalTransactions.Purchase:
                        filterJournalType = JournalTransaction.Purchase;
                        break;
                }
                return filterJournalType;
            }
        }

        /// <summary>
        /// This and the remaining plain settings raise only PropertyChanged, never NeedToQuery, so
        /// a caller that needs fresh results after changing them must call ForceQuery.
        /// </summary>
        public JournalTransactions SourceJournal
        {
            get { return _sourceJournal; }
            set
            {
                if (_sourceJournal != value)
                {
                    _sourceJournal = value;
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("SourceJournal"));
                        }
                    }
                }
            }
        }

        public FindTransactionYearEndType TransactionYearEndType
        {
            get { return _transactionYearEndType; }
            set
            {
                if (_transactionYearEndType != value)
                {
                    _transactionYearEndType = value;
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("TransactionYearEndType"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The ID range is kept as free text; no check is made that FromID sorts before ToID.
        /// </summary>
        public string FromID
        {
            get { return _fromID; }
            set
            {
                if (_fromID != value)
                {
                    _fromID = value;
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("FromID"));
                        }
                    }
                }
            }
        }

        public string ToID
        {
            get { return _toID; }
            set
            {
                if (_toID != value)
                {
                    _toID = value;
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("ToID"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// No check ties FromAmount to ToAmount; either may be null to leave that side of the range
        /// open.
        /// </summary>
        public decimal? FromAmount
        {
            get { return _fromAmount; }
            set
            {
                if (_fromAmount != value)
                {
                    _fromAmount = value;
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("FromAmount"));
                        }
                    }
                }
            }
        }

        public decimal? ToAmount
        {
            get { return _toAmount; }
            set
            {
                if (_toAmount != value)
                {
                    _toAmount = value;
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("ToAmount"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Edit-control adapter: null or an object whose ToString is empty clears ToAmount;
        /// anything else goes through Convert.ToDecimal, so "12.50" becomes 12.50 under a culture
        /// that uses a point for decimals, and a non-numeric string throws FormatException.
        /// </summary>
        public object ToAmountEditValue
        {
            get { return ToAmount; }
            set
            {
                // Both ToString and Convert.ToDecimal read the boxed value, so a string, a number
                // or any other IConvertible is accepted.
                if (value != null && value.ToString() != "")
                    ToAmount = Convert.ToDecimal(value);
                else
                    ToAmount = null;
            }
        }

        /// <summary>
        /// Same conversion rules as ToAmountEditValue, applied to FromAmount.
        /// </summary>
        public object FromAmountEditValue
        {
            get { return FromAmount; }
            set
            {
                if (value != null && value.ToString() != "")
                    FromAmount = Convert.ToDecimal(value);
                else
                    FromAmount = null;
            }
        }

        public string MemoPayee
        {
            get { return _memoPayee; }
            set
            {
                if (_memoPayee != value)
                {
                    _memoPayee = value;
                    if (_raiseNotifications)
                    {
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("MemoPayee"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Auto-property with no notification; every NeedToQuery check in the setters reads it, so
        /// it decides whether edits start a query.
        /// </summary>
        public SearchTypes CurrentSearchType { get; set; }

        /// <summary>
        /// Raises NeedToQuery whatever CurrentSearchType holds and whatever the notification flag
        /// says.
        /// </summary>
        public void ForceQuery()
        {
            if (NeedToQuery != null)
            {
                NeedToQuery(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Copies every criterion from source through the public setters, so clamping, write-back
        /// to the static dates and the change checks all still apply.
        /// </summary>
        public void Merge(FindTransactionsSearchFilter source)
        {
            // Turned off first so the copy raises no PropertyChanged; NeedToQuery can still fire
            // once per changed field if the copied CurrentSearchType is Accounts.
            _raiseNotifications = false;
            // Copied first so that the NeedToQuery checks in the setters below see the source's
            // search type.
            CurrentSearchType = source.CurrentSearchType;
            AccountSearchType = source.AccountSearchType;
            CategorySearchType = source.CategorySearchType;
            JobSearchType = source.JobSearchType;
            BillSearchType = source.BillSearchType;
            CardSearchType = source.CardSearchType;
            InvoiceSearchType = source.InvoiceSearchType;
            ItemSearchType = source.ItemSearchType;
            PayrollCategorySearchType = source.PayrollCategorySearchType;
            // Reads go through source's getters, so an ID hidden by an "all" mode on source
            // arrives here as null and overwrites this filter's stored ID.
            AccountID = source.AccountID;
            CardID = source.CardID;
            CategoryID = source.CategoryID;
            PayrollCategoryID = source.PayrollCategoryID;
            InvoiceID = source.InvoiceID;
            SaleOrderID = source.SaleOrderID;
            BillID = source.BillID;
            PurchaseOrderID = source.PurchaseOrderID;
            JobID = source.JobID;
            ItemID = source.ItemID;
            EmployeeID = source.EmployeeID;
            SourceJournal = source.SourceJournal;
            TransactionYearEndType = source.TransactionYearEndType;
            FromAmount = source.FromAmount;
            // Going through the setter also updates LastUpdatedFromDate, and the same holds for
            // ToDate below.
            FromDate = source.FromDate;
            FromID = source.FromID;
            ToAmount = source.ToAmount;
            ToDate = source.ToDate;
            ToID = source.ToID;
            MemoPayee = source.MemoPayee;
            // Turned back on without raising any PropertyChanged, so bound views must refresh
            // themselves after a merge.
            _raiseNotifications = true;
        }

        /// <summary>
        /// Raised only while _raiseNotifications is true, and never by the ID setters.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised by search-type, ID and date setters when CurrentSearchType is Accounts, and
        /// always by ForceQuery; handlers receive EventArgs.Empty and have to read the filter
        /// themselves.
        /// </summary>
        public event EventHandler NeedToQuery;
    }
}
