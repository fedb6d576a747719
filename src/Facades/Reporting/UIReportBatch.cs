/*
 * Describes one report batch and holds the static catalogue of every report line a batch can draw
 * from. Each instance carries its own name, id, period and list of lines. The two static
 * properties build shared tables once and cache them for the life of the process.
 * BatchLineDictionary maps a string id to a line's Order, Group, Name and ReportType, and
 * LineIdDictionary maps the Group text joined to the numeric report type back to that id. The GST
 * section of the catalogue depends on the region stored by SetRegion, so SetRegion must be called
 * before either static property is first read.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Extensions;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Configuration;

namespace VALNEVIK.Huxley.UI.Model.Facades.Reporting
{
   /// <summary>
   /// A specific instance of a ReportBatch
   /// 
   /// This is the version that can be iterated through
   /// </summary>
   public class UIReportBatch : IRptBatch
   {
        /// <summary>
        /// Backing field for Name; it stays null until a value is assigned, and the property adds
        /// no check or trimming.
        /// </summary>
        private string _name;

        /// <summary>
        /// Starts as an empty list so a new batch can take lines straight away without a null
        /// check; the BatchLines setter can later swap in another list or null.
        /// </summary>
        private List<IRptBatchLine> _batchLines = new List<IRptBatchLine>();
        /// <summary>
        /// Backing field for Period; it holds the default value of ReportBatchPeriod until the
        /// setter runs.
        /// </summary>
        private ReportBatchPeriod _period;
        
        /// <summary>
        /// Raw name for the batch
        /// </summary>
        public string Name
        {
            // Plain pass-through with no validation: whatever the setter stored, including null or
            // an empty string, is returned unchanged.
            get { return _name; }
            set { _name = value; }
        }
        
        /// <summary>
        /// List of report headings and sub-headings
        /// </summary>
        public List<IRptBatchLine> BatchLines
        {
            // Returns the live list rather than a copy, so a caller that adds, removes or reorders
            // items changes this batch's own lines.
            get { return _batchLines; }
            // Stores the caller's list reference as is, with no copy and no null check; if null is
            // assigned, later reads of BatchLines return null instead of an empty list.
            set { _batchLines = value; }
        }

        /// <summary>
        /// Date period of last run of report
        /// </summary>
        public ReportBatchPeriod Period
        {
            // Returns whatever was last assigned; this class never updates the period itself.
            get { return _period; }
            // Straight assignment with no check; whether the value is copied depends on whether
            // ReportBatchPeriod is a class or a struct.
            set { _period = value; }
        }

        /// <summary>
        /// Unique id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Static, so one region is shared by every UIReportBatch and by both static tables. It is
        /// read only while BatchLineDictionary is first being built. Until SetRegion runs it holds
        /// the enum's default value, and the AU branch is taken only if that default happens to be
        /// AU.
        /// </summary>
        private static ComplianceRegion _region  ;

        /// <summary>
        /// Only matters before the catalogue is built. Once BatchLineDictionary, or
        /// LineIdDictionary (which reads it), has been read, the cached table keeps the region it
        /// was built with, and later calls have no visible effect on either table.
        /// </summary>
        public static void SetRegion(ComplianceRegion region)
        {
            // A bare assignment: neither cached dictionary is cleared or rebuilt here, which is
            // why the order of calls matters.
            _region = region;
        }




        /// <summary>
        /// Dictionary of batch lines. Key is an id and the value is a batchline.
        /// 
        /// Don't add new items - create a new dictionary (just copy this one), insert/delete the new item and overwrite.
        /// This helps with COM bindings
        /// </summary>
        public static Dictionary<string, IRptBatchLine> BatchLineDictionary
        {
            // Builds the catalogue on the first read and returns the same cached instance on every
            // read after that.
            get
            {
                // The static field is set only after every Add below has succeeded. If any Add
                // throws, the field stays null, and each later read starts the whole build again
                // from the beginning.
                if (_batchLineDictionary == null)
                {
                    // The table is filled in a local variable and stored in the static field only
                    // at the end, so within one thread the cache is either null or holds the full
                    // set of lines.
                    Dictionary<string, IRptBatchLine> dict = new Dictionary<string, IRptBatchLine>();
                    // WARNING: DON'T add anything in the middle of this list.
                    // This might reuse another report ID and stuff up user reports.
                    // Only add at the end.
                    
                    // NOTE: Order MUST be the order that sub headings may show
                    // Order of items within a subheading does not matter
                    // Group (heading) name SHOULD not be longer than 25 characters
                    // Group + Name must BE UNIQUE - this is the key to the list

                    dict.Add("59", new UIReportBatchLine { Order = 100, Group = "Accounts", Name = "Accounts List [Summary]", ReportType = ReportTypes.R_ACCOUNTSLISTSUMMARY });
                    // Dictionary.Add throws ArgumentException when a key is already present. Every
                    // string id in this getter must therefore be unique across the shared part and
                    // each region branch, or the first read of the catalogue fails.
                    dict.Add("1", new UIReportBatchLine { Order = 100, Group = "Accounts", Name = "Accounts List [Detail]", ReportType = ReportTypes.R_ACCOUNTLISTDETAIL });
                    // Keys are digit strings compared as exact text, so "50" and "050" would be
                    // different keys; they are also not in numeric order, and the order of Add
                    // calls does not set any line's Order.
                    dict.Add("50", new UIReportBatchLine { Order = 100, Group = "Accounts", Name = "Account Transactions [Accrual]", ReportType = ReportTypes.R_ACCTTRANSACTIONALACCRUAL });
                    dict.Add("102", new UIReportBatchLine { Order = 100, Group = "Accounts", Name = "Account History", ReportType = ReportTypes.R_ACCOUNTHISTORY });

                    dict.Add("3", new UIReportBatchLine { Order = 100, Group = "Accounts", Name = "General Ledger [Summary]", ReportType = ReportTypes.R_GENERALLEDGERSUMMARY });
                    dict.Add("2", new UIReportBatchLine { Order = 100, Group = "Accounts", Name = "General Ledger [Detail]", ReportType = ReportTypes.R_GENERALLEDGERDETAIL });
                    dict.Add("77", new UIReportBatchLine { Order = 100, Group = "Accounts", Name = "Trial Balance", ReportType = ReportTypes.R_TRIALBALANCE });

                    // Id 207 is added last in this run and still shares Order 100 with the lines
                    // above; giving it a new Order would move it into a separate sub-heading.
                    dict.Add("207", new UIReportBatchLine { Order = 100, Group = "Accounts", Name = "Linked Accounts", ReportType = ReportTypes.R_LINKEDACCOUNTS });

                    
                    // Don't remove or insert any others - breaks user customised reports!

                    dict.Add("5", new UIReportBatchLine { Order = 101, Group = "Accounts", Name = "Balance Sheet", ReportType = ReportTypes.R_BALANCESHEET });
                    // Order 101 starts the next sub-heading within the same Accounts group; a line
                    // belongs to a sub-heading only through its Order value, not through the
                    // comment blocks between runs.
                    dict.Add("62", new UIReportBatchLine { Order = 101, Group = "Accounts", Name = "Balance Sheet [Multi-Period]", ReportType = ReportTypes.R_BALANCESHEETIN });
                    dict.Add("84", new UIReportBatchLine { Order = 101, Group = "Accounts", Name = "Balance Sheet [Multi-Period Budget]", ReportType = ReportTypes.R_BALSHEETINBUD });
                    dict.Add("6", new UIReportBatchLine { Order = 101, Group = "Accounts", Name = "Last Year Analysis", ReportType = ReportTypes.R_LASTYEARANALYSIS });
                    // Id 255 is not near the neighbouring ids numerically; ids are fixed labels
                    // chosen per line, not a count of entries, and the next free number is not
                    // derived anywhere in this code.
                    dict.Add("255", new UIReportBatchLine { Order = 101, Group = "Accounts", Name = "Budget Analysis", ReportType = ReportTypes.R_BUDGETANALYSIS });


                    // Don't remove or insert any others - breaks user customised reports!
                    
                    dict.Add("31", new UIReportBatchLine { Order = 102, Group = "Accounts", Name = "Profit & Loss Statement", ReportType = ReportTypes.R_PROFITANDLOSS });
                    // The Profit & Loss variants form Order 102. Each pairs a distinct id with a
                    // distinct ReportType, so both the id key here and the Group-plus-type key in
                    // LineIdDictionary stay unique within Accounts.
                    dict.Add("63", new UIReportBatchLine { Order = 102, Group = "Accounts", Name = "Profit & Loss [Multi-Period]", ReportType = ReportTypes.R_PANDLINMULTPERIOD });
                    dict.Add("85", new UIReportBatchLine { Order = 102, Group = "Accounts", Name = "Profit & Loss [Multi-Period Budget]", ReportType = ReportTypes.R_PANDLINMULTBUDGET });
                    dict.Add("8", new UIReportBatchLine { Order = 102, Group = "Accounts", Name = "Profit & Loss [With Year to Date]", ReportType = ReportTypes.R_PANDLINYTD });
                    dict.Add("10", new UIReportBatchLine { Order = 102, Group = "Accounts", Name = "Profit & Loss [With Last Year]", ReportType = ReportTypes.R_PANDLINLASTYEAR });
                    dict.Add("13", new UIReportBatchLine { Order = 102, Group = "Accounts", Name = "Profit & Loss [% Sale Analysis]", ReportType = ReportTypes.R_PROFITLOSSPSTSALEYEAR });
                    dict.Add("12", new UIReportBatchLine { Order = 102, Group = "Accounts", Name = "Profit & Loss [Last Year Analysis]", ReportType = ReportTypes.R_PANDLINLSTYRANALYSIS });
                    dict.Add("9", new UIReportBatchLine { Order = 102, Group = "Accounts", Name = "Profit & Loss [Budget Analysis]", ReportType = ReportTypes.R_PANDLINBUDGETANALYSIS });

                    // Don't remove or insert any others - breaks user customised reports!
                    
                    dict.Add("163", new UIReportBatchLine { Order = 103, Group = "Accounts", Name = "Account Transactions [Cash]", ReportType = ReportTypes.R_ACCTTRANSACTIONALCASH });
                    // Order 103 holds only the two cash-basis lines, and Order 104 directly below
                    // holds only one line, so a sub-heading may contain a single report.
                    dict.Add("161", new UIReportBatchLine { Order = 103, Group = "Accounts", Name = "Profit & Loss [Cash]", ReportType = ReportTypes.R_PROFITLOSSTRANSACTIONALCASH });

                    // Single-line sub-heading with Order 104; its id 131 sits between much larger
                    // and smaller ids, which is allowed because only the exact key text has to be
                    // unique.
                    dict.Add("131", new UIReportBatchLine { Order = 104, Group = "Accounts", Name = "Currencies List", ReportType = ReportTypes.R_CURRENCYLIST });

                    // Don't remove or insert any others - breaks user customised reports!
                    
                    dict.Add("193", new UIReportBatchLine { Order = 105, Group = "Accounts", Name = "Payables Reconciliation Exceptions", ReportType = ReportTypes.R_PAYRECON });
                    // The seven reconciliation and exception lines share Order 105, so they fall
                    // under one sub-heading even though they cover payables, receivables, payroll
                    // liabilities, tax codes and deposit, prepaid and future dated transactions.
                    dict.Add("192", new UIReportBatchLine { Order = 105, Group = "Accounts", Name = "Receivables Reconciliation Exceptions", ReportType = ReportTypes.R_RECEIVABLERECON });
                    dict.Add("209", new UIReportBatchLine { Order = 105, Group = "Accounts", Name = "Payroll Liabilities Reconciliation Exceptions", ReportType = ReportTypes.R_PAYLIABRECON });
                    dict.Add("208", new UIReportBatchLine { Order = 105, Group = "Accounts", Name = "Tax Code Reconciliation Exceptions", ReportType = ReportTypes.R_TAXCODERECONCILE });
                    dict.Add("195", new UIReportBatchLine { Order = 105, Group = "Accounts", Name = "Future Dated Transactions", ReportType = ReportTypes.R_FUTUREDATEDTRX });
                    dict.Add("196", new UIReportBatchLine { Order = 105, Group = "Accounts", Name = "Prepaid Transactions", ReportType = ReportTypes.R_PREPAIDTRX });
                    dict.Add("204", new UIReportBatchLine { Order = 105, Group = "Accounts", Name = "Deposit Transactions [Orders]", ReportType = ReportTypes.R_DEPOSITTRX });

                    // Don't remove or insert any others - breaks user customised reports!
                    
                    dict.Add("251", new UIReportBatchLine { Order = 106, Group = "Accounts", Name = "General Journal", ReportType = ReportTypes.R_GENERALJOURNAL });

                    // The eleven job lines share Order 107 under Accounts. Id 104 is named for
                    // budgets but still has Order 107, so Order, not Name, decides its
                    // sub-heading.
                    dict.Add("82", new UIReportBatchLine { Order = 107, Group = "Accounts", Name = "Job Activity [Summary]", ReportType = ReportTypes.R_JOBACTIVITYSUMMARY });
                    dict.Add("83", new UIReportBatchLine { Order = 107, Group = "Accounts", Name = "Job Activity [Detail]", ReportType = ReportTypes.R_JOBACTIVITYDETAIL });
                    dict.Add("104", new UIReportBatchLine { Order = 107, Group = "Accounts", Name = "Budget History [OfficeLink]", ReportType = ReportTypes.R_BUDGETHISTORY });
                    dict.Add("103", new UIReportBatchLine { Order = 107, Group = "Accounts", Name = "Job History", ReportType = ReportTypes.R_JOBHISTORY });
                    dict.Add("54", new UIReportBatchLine { Order = 107, Group = "Accounts", Name = "Job Transactions [Accrual]", ReportType = ReportTypes.R_JOBTRANSACTIONAL });
                    dict.Add("186", new UIReportBatchLine { Order = 107, Group = "Accounts", Name = "Job Exceptions [Cash Transactions]", ReportType = ReportTypes.R_JOBCASHTRANSEXCEPTIONS });
                    dict.Add("187", new UIReportBatchLine { Order = 107, Group = "Accounts", Name = "Job Exceptions [Invoice Transactions]", ReportType = ReportTypes.R_JOBINVOICETRANSEXCEPTIONS });
                    dict.Add("14", new UIReportBatchLine { Order = 107, Group = "Accounts", Name = "Job Profit & Loss Statement", ReportType = ReportTypes.R_JOBPROFITANDLOSS });
                    dict.Add("97", new UIReportBatchLine { Order = 107, Group = "Accounts", Name = "Reimbursable Expenses", ReportType = ReportTypes.R_JOBSREIMBURSABLEEXPENSES });
                    dict.Add("98", new UIReportBatchLine { Order = 107, Group = "Accounts", Name = "Jobs [Budget Analysis]", ReportType = ReportTypes.R_JOBBUDGETANALYSIS });
                    dict.Add("49", new UIReportBatchLine { Order = 107, Group = "Accounts", Name = "Jobs List", ReportType = ReportTypes.R_JOBSLIST });

                    // Don't remove or insert any others - breaks user customised reports!
                    dict.Add("171", new UIReportBatchLine { Order = 108, Group = "Accounts", Name = "Category Activity [Detail]", ReportType = ReportTypes.R_CATEGORYACTIVITYDETAIL });
                    // Order 108 groups the category reports; ids 168 to 175 are unique text keys,
                    // and their ReportType values differ from each other so LineIdDictionary stays
                    // free of clashes.
                    dict.Add("168", new UIReportBatchLine { Order = 108, Group = "Accounts", Name = "Category Transactions [Accrual]", ReportType = ReportTypes.R_CATEGORYTRANSACTIONAL });
                    dict.Add("172", new UIReportBatchLine { Order = 108, Group = "Accounts", Name = "Category Profit & Loss", ReportType = ReportTypes.R_CATEGORYPROFITANDLOSS });
                    dict.Add("173", new UIReportBatchLine { Order = 108, Group = "Accounts", Name = "Category Balance Sheet", ReportType = ReportTypes.R_CATEGORYBALSHEET });
                    dict.Add("174", new UIReportBatchLine { Order = 108, Group = "Accounts", Name = "Category General Ledger [Summary]", ReportType = ReportTypes.R_CATEGGERNALLEDGERSUMM });
                    dict.Add("175", new UIReportBatchLine { Order = 108, Group = "Accounts", Name = "Category General Ledger [Detail]", ReportType = ReportTypes.R_CATEGORYGENERALLEDGERDETAIL });
                    dict.Add("169", new UIReportBatchLine { Order = 108, Group = "Accounts", Name = "Categories List", ReportType = ReportTypes.R_CATEGORYLISTDETAIL });

                    // Don't remove or insert any others - breaks user customised reports!
                    
                    dict.Add("198", new UIReportBatchLine { Order = 109, Group = "Accounts", Name = "Session Security Audit", ReportType = ReportTypes.R_SESSIONSECURITYAUDIT });

                    // Order 110 holds three recurring entries; the last, id 280, uses
                    // R_RECURRENTLIST, which ids 282, 281 and 200 below also use under other
                    // groups.
                    dict.Add("15", new UIReportBatchLine { Order = 110, Group = "Accounts", Name = "Recurring General Journal Entries", ReportType = ReportTypes.R_RECURRENTGENERALJOURNAL });
                    dict.Add("256", new UIReportBatchLine { Order = 110, Group = "Accounts", Name = "Recurring Transfer Money Entries", ReportType = ReportTypes.R_RECURRENTTRANSFERJOURNAL });
                    // R_RECURRENTLIST appears here under Accounts and again under Banking, Sales
                    // and Purchases. Because LineIdDictionary keys join Group with ReportType,
                    // these four lines give four different keys; a second line with this type
                    // under Accounts would make LineIdDictionary throw on its first read.
                    dict.Add("280", new UIReportBatchLine { Order = 110, Group = "Accounts", Name = "Recurring Transactions List", ReportType = ReportTypes.R_RECURRENTLIST });


                    // Don't remove or insert any others - breaks user customised reports!

                    dict.Add("17", new UIReportBatchLine { Order = 111, Group = "Banking", Name = "Bank Register", ReportType = ReportTypes.R_BANKREGISTER });
                    // The Banking group starts at Order 111. Changing the Group text alone changes
                    // the prefix of this line's LineIdDictionary key but not its id here.
                    dict.Add("156", new UIReportBatchLine { Order = 111, Group = "Banking", Name = "Bank Deposit Slip", ReportType = ReportTypes.R_BANKDEPOSITSLIP });
                    dict.Add("162", new UIReportBatchLine { Order = 111, Group = "Banking", Name = "Undeposited Funds", ReportType = ReportTypes.R_UNDEPOSITEDFUNDS });
                    dict.Add("110", new UIReportBatchLine { Order = 111, Group = "Banking", Name = "Electronic Payments Register", ReportType = ReportTypes.R_ELECTRONICPAYMENTS });
                    dict.Add("191", new UIReportBatchLine { Order = 111, Group = "Banking", Name = "Unprocessed Electronic Payments", ReportType = ReportTypes.R_UNPROCESSEDELECTRONICPAYMENTS });
                    // Ids 800 and 801 lie far above the other ids but are ordinary string keys;
                    // nothing in this code treats a range of ids specially.
                    dict.Add("800", new UIReportBatchLine { Order = 111, Group = "Banking", Name = "Reconciliation Report", ReportType = ReportTypes.R_RECONCILIATIONREPORT });
                    dict.Add("190", new UIReportBatchLine { Order = 111, Group = "Banking", Name = "Statement of Cash Flow", ReportType = ReportTypes.R_STATEMENTSOFCASHFLOW });

                    // Don't remove or insert any others - breaks user customised reports!

                    dict.Add("252", new UIReportBatchLine { Order = 113, Group = "Banking", Name = "Cash Disbursements", ReportType = ReportTypes.R_CASHDOCTRANSACTIONS });
                    // Order 112 is not used by any line; the Banking sub-headings go from 111 to
                    // 113.
                    dict.Add("253", new UIReportBatchLine { Order = 113, Group = "Banking", Name = "Cash Receipts", ReportType = ReportTypes.R_CASHBOOKTRANSACTIONS });

                    dict.Add("285", new UIReportBatchLine { Order = 114, Group = "Banking", Name = "Recurring Cheques", ReportType = ReportTypes.R_RECURRINGCHEQUES });
                    dict.Add("286", new UIReportBatchLine { Order = 114, Group = "Banking", Name = "Recurring Deposits", ReportType = ReportTypes.R_RECURRINGDEPOSITS });
                    // Same ReportType as ids 280, 281 and 200; the Banking group text keeps its
                    // LineIdDictionary key distinct.
                    dict.Add("282", new UIReportBatchLine { Order = 114, Group = "Banking", Name = "Recurring Transactions List", ReportType = ReportTypes.R_RECURRENTLIST });

                    // Don't remove or insert any others - breaks user customised reports!
                    dict.Add("45", new UIReportBatchLine { Order = 115, Group = "Banking", Name = "To Do List - Recurring Transactions", ReportType = ReportTypes.R_DAYBOOKRECURRANTTRX });

                    // Both branches add the same eleven ids (57, 78, 58, 79, 158, 203, 149, 150,
                    // 142, 159, 160) with the same ReportType for each. Only the Group and Name
                    // text differ, so an id keeps its report type across regions while its
                    // LineIdDictionary key changes with the group text. The AU branch also adds
                    // 226, 227 and 228.
                    if (_region == ComplianceRegion.AU)
                    {
                        // AU lines use the Group "GST". For the R_TAXSUMMARY line,
                        // LineIdDictionary therefore gets the key "GST_" followed by that type's
                        // integer value, which maps back to "57".
                        dict.Add("57", new UIReportBatchLine { Order = 116, Group = "GST", Name = "GST [Summary - Invoice]", ReportType = ReportTypes.R_TAXSUMMARY });
                        dict.Add("78", new UIReportBatchLine { Order = 116, Group = "GST", Name = "GST [Summary - Payments]", ReportType = ReportTypes.R_PAYMENTSTAXSUMMARY });
                        dict.Add("58", new UIReportBatchLine { Order = 116, Group = "GST", Name = "GST [Detail - Invoice]", ReportType = ReportTypes.R_TAXDETAIL });
                        dict.Add("79", new UIReportBatchLine { Order = 116, Group = "GST", Name = "GST [Detail - Payments]", ReportType = ReportTypes.R_PAYMENTSTAXDETAIL });
                        dict.Add("158", new UIReportBatchLine { Order = 116, Group = "GST", Name = "GST Amount Variance", ReportType = ReportTypes.R_TAXAMTVARIANCE });

                        // Don't remove or insert any others - breaks user customised reports!
                        dict.Add("203", new UIReportBatchLine { Order = 117, Group = "GST", Name = "Transaction GST Codes", ReportType = ReportTypes.R_TRANSACTIONTAXCODE });
                        dict.Add("149", new UIReportBatchLine { Order = 117, Group = "GST", Name = "GST Code Exceptions [Cash Transactions]", ReportType = ReportTypes.R_TAXCODEEXCEPTIONSCT });
                        dict.Add("150", new UIReportBatchLine { Order = 117, Group = "GST", Name = "GST Code Exceptions [Invoice Transactions]", ReportType = ReportTypes.R_TAXCODEEXCEPTIONSIT });
                        dict.Add("142", new UIReportBatchLine { Order = 117, Group = "GST", Name = "GST Code List", ReportType = ReportTypes.R_TAXCODELIST });

                        // Don't remove or insert any others - breaks user customised reports!

                        dict.Add("159", new UIReportBatchLine { Order = 118, Group = "GST", Name = "GST Information Reconciliation [Summary]", ReportType = ReportTypes.R_TAXINFOSUMMARY });
                        // Order 118 holds the summary and detail reconciliation pair in both
                        // branches, under ids 159 and 160.
                        dict.Add("160", new UIReportBatchLine { Order = 118, Group = "GST", Name = "GST Information Reconciliation [Detail]", ReportType = ReportTypes.R_TAXINFODETAIL });

                        // Ids 226, 227 and 228 exist only when the catalogue was built for AU. A
                        // table built for any other region has no such keys, so looking them up
                        // with the indexer throws KeyNotFoundException; TryGetValue or ContainsKey
                        // avoids that.
                        dict.Add("226", new UIReportBatchLine { Order = 119, Group = "GST", Name = "GST [Detail - Debit Notes and Credit Notes]", ReportType = ReportTypes.R_TAXDETAILCREDITDEBIT });
                        dict.Add("227", new UIReportBatchLine { Order = 119, Group = "GST", Name = "GST Paid Adjustments [Detail - Payments]", ReportType = ReportTypes.R_TAXADJPAYMENTSDETAIL });
                        dict.Add("228", new UIReportBatchLine { Order = 119, Group = "GST", Name = "GST Collected Adjustments [Detail - Payments]", ReportType = ReportTypes.R_TAXADJCOLLECTEDDETAIL });
                                            }
                    else
                    {
                        // Outside AU the Group is "GST / Sales Tax", so the same R_TAXSUMMARY line
                        // gives the LineIdDictionary key "GST / Sales Tax_" plus its integer
                        // value. That key still maps back to "57", but lookups built with the
                        // "GST_" prefix find nothing.
                        dict.Add("57", new UIReportBatchLine { Order = 116, Group = "GST / Sales Tax", Name = "GST [Summary - Accrual]", ReportType = ReportTypes.R_TAXSUMMARY });
                        dict.Add("78", new UIReportBatchLine { Order = 116, Group = "GST / Sales Tax", Name = "GST [Summary - Cash]", ReportType = ReportTypes.R_PAYMENTSTAXSUMMARY });
                        dict.Add("58", new UIReportBatchLine { Order = 116, Group = "GST / Sales Tax", Name = "GST [Detail - Accrual]", ReportType = ReportTypes.R_TAXDETAIL });
                        dict.Add("79", new UIReportBatchLine { Order = 116, Group = "GST / Sales Tax", Name = "GST [Detail - Cash]", ReportType = ReportTypes.R_PAYMENTSTAXDETAIL });
                        // Same id 158 and ReportType as the AU branch; only the display name drops
                        // the GST wording.
                        dict.Add("158", new UIReportBatchLine { Order = 116, Group = "GST / Sales Tax", Name = "Tax Amount Variance", ReportType = ReportTypes.R_TAXAMTVARIANCE });

                        // Don't remove or insert any others - breaks user customised reports!
                        dict.Add("203", new UIReportBatchLine { Order = 117, Group = "GST / Sales Tax", Name = "Transaction Tax Codes", ReportType = ReportTypes.R_TRANSACTIONTAXCODE });
                        dict.Add("149", new UIReportBatchLine { Order = 117, Group = "GST / Sales Tax", Name = "Tax Code Exceptions [Cash Transactions]", ReportType = ReportTypes.R_TAXCODEEXCEPTIONSCT });
                        dict.Add("150", new UIReportBatchLine { Order = 117, Group = "GST / Sales Tax", Name = "Tax Code Exceptions [Invoice Transactions]", ReportType = ReportTypes.R_TAXCODEEXCEPTIONSIT });
                        dict.Add("142", new UIReportBatchLine { Order = 117, Group = "GST / Sales Tax", Name = "Tax Code List", ReportType = ReportTypes.R_TAXCODELIST });

                        // Don't remove or insert any others - breaks user customised reports!

                        dict.Add("159", new UIReportBatchLine { Order = 118, Group = "GST / Sales Tax", Name = "Tax Information Reconciliation [Summary]", ReportType = ReportTypes.R_TAXINFOSUMMARY });
                        // This branch ends at Order 118 and adds no Order 119 tax lines, so
                        // outside AU the first Order 119 lines are the Sales ones that follow.
                        dict.Add("160", new UIReportBatchLine { Order = 118, Group = "GST / Sales Tax", Name = "Tax Information Reconciliation [Detail]", ReportType = ReportTypes.R_TAXINFODETAIL });
                        
                    }
                    // The shared part continues for every region. The ids from here to the end
                    // must not repeat any id used in either branch above, or Add throws on the
                    // first read.
                    dict.Add("22", new UIReportBatchLine { Order = 119, Group = "Sales", Name = "Aged Receivables [Summary]", ReportType = ReportTypes.R_CUAGEDSUMMARY });
                    dict.Add("21", new UIReportBatchLine { Order = 119, Group = "Sales", Name = "Aged Receivables [Detail]", ReportType = ReportTypes.R_CUAGEDDETAIL });
                    dict.Add("33", new UIReportBatchLine { Order = 119, Group = "Sales", Name = "Receivables Reconciliation [Summary]", ReportType = ReportTypes.R_RECONCILORINVOICESUMM });
                    dict.Add("32", new UIReportBatchLine { Order = 119, Group = "Sales", Name = "Receivables Reconciliation [Detail]", ReportType = ReportTypes.R_RECONCILORINVOICEDETAIL });
                    dict.Add("205", new UIReportBatchLine { Order = 119, Group = "Sales", Name = "Receivables With Tax", ReportType = ReportTypes.R_RECEIVABLESWITHTAX });

                    // Don't remove or insert any others - breaks user customised reports!

                    dict.Add("20", new UIReportBatchLine { Order = 120, Group = "Sales", Name = "Sales [Item Summary]", ReportType = ReportTypes.R_ITEMSOLDSUMMARY });
                    dict.Add("29", new UIReportBatchLine { Order = 120, Group = "Sales", Name = "Sales [Item Detail]", ReportType = ReportTypes.R_ITEMSOLDDETAIL });
                    dict.Add("23", new UIReportBatchLine { Order = 120, Group = "Sales", Name = "Analyse Sales [Item]", ReportType = ReportTypes.R_ANALYSEITEM });
                    dict.Add("24", new UIReportBatchLine { Order = 120, Group = "Sales", Name = "Analyse Sales [Item - FY Comparison]", ReportType = ReportTypes.R_ITEMCOMPARISON });
                    dict.Add("65", new UIReportBatchLine { Order = 120, Group = "Sales", Name = "Analyse Sales [Item Multi-Period]", ReportType = ReportTypes.R_ANALYSEITEMINMULTPERIOD });

                    // Don't remove or insert any others - breaks user customised reports!

                    dict.Add("114", new UIReportBatchLine { Order = 121, Group = "Sales", Name = "Sales [Activity Detail]", ReportType = ReportTypes.R_ACTIVITYDETAIL });
                    // Order 121 holds the activity sales reports; ids 114 to 118 skip 115, which
                    // is fine because keys only need to be distinct.
                    dict.Add("117", new UIReportBatchLine { Order = 121, Group = "Sales", Name = "Analyse Sales [Activity]", ReportType = ReportTypes.R_ANALYSEACTIVIE});
                    dict.Add("116", new UIReportBatchLine { Order = 121, Group = "Sales", Name = "Analyse Sales [Activity - FY Comparison]", ReportType = ReportTypes.R_ACTIVITYCOMPARISON });
                    dict.Add("118", new UIReportBatchLine { Order = 121, Group = "Sales", Name = "Analyse Sales [Activity Multi-Period]", ReportType = ReportTypes.R_ANALYSEACTIVITYINMULTPERIOD });

                    // Don't remove or insert any others - breaks user customised reports!

                    dict.Add("30", new UIReportBatchLine { Order = 122, Group = "Sales", Name = "Sales [Customer Summary]", ReportType = ReportTypes.R_CUSTOMERSUMMARY });
                    dict.Add("56", new UIReportBatchLine { Order = 122, Group = "Sales", Name = "Sales [Customer Detail]", ReportType = ReportTypes.R_CUSTOMERDETAIL });
                    dict.Add("274", new UIReportBatchLine { Order = 122, Group = "Sales", Name = "Sales History by Customer", ReportType = ReportTypes.R_CUSTOMERHISTORY });
                    dict.Add("25", new UIReportBatchLine { Order = 122, Group = "Sales", Name = "Analyse Sales [Customer]", ReportType = ReportTypes.R_ANALYSECUSTOMER });
                    dict.Add("26", new UIReportBatchLine { Order = 122, Group = "Sales", Name = "Analyse Sales [Customer - FY Comparison]", ReportType = ReportTypes.R_CUSTOMERCOMPARISON });
                    dict.Add("64", new UIReportBatchLine { Order = 122, Group = "Sales", Name = "Analyse Sales [Customer Multi-Period]", ReportType = ReportTypes.R_ANALYSECUSTOMERINMULTPERIOD });
                    dict.Add("86", new UIReportBatchLine { Order = 122, Group = "Sales", Name = "Customer Payments [Closed Invoices]", ReportType = ReportTypes.R_CUSTOMERPAYMENTSCLOSED });
                    dict.Add("96", new UIReportBatchLine { Order = 122, Group = "Sales", Name = "Customer Reimbursable Expenses", ReportType = ReportTypes.R_DIRECTORREIMBURSABLEEXPENSES });
                    dict.Add("182", new UIReportBatchLine { Order = 122, Group = "Sales", Name = "Customer Ledger", ReportType = ReportTypes.R_CUSTOMERLEDGER });

                    // Don't remove or insert any others - breaks user customised reports!
                    
                    dict.Add("34", new UIReportBatchLine { Order = 123, Group = "Sales", Name = "Sales [Salesperson Summary]", ReportType = ReportTypes.R_SALESPERSONSUMMARY });
                    dict.Add("60", new UIReportBatchLine { Order = 123, Group = "Sales", Name = "Sales [Salesperson Detail]", ReportType = ReportTypes.R_SALESPERSONDETAIL });
                    dict.Add("275", new UIReportBatchLine { Order = 123, Group = "Sales", Name = "Sales History by Salesperson", ReportType = ReportTypes.R_SALESPERSONHISTORY });
                    dict.Add("261", new UIReportBatchLine { Order = 123, Group = "Sales", Name = "Analyse Sales [Salesperson]", ReportType = ReportTypes.R_ANALYSESALESPERSON });
                    dict.Add("263", new UIReportBatchLine { Order = 123, Group = "Sales", Name = "Analyse Sales [Salesperson - FY Comparison]", ReportType = ReportTypes.R_SALESPERSONCOMPARISON });
                    dict.Add("271", new UIReportBatchLine { Order = 123, Group = "Sales", Name = "Analyse Sales [Salesperson Multi-Period]", ReportType = ReportTypes.R_ANALYSESALESPERSONMULTPD });
                    dict.Add("87", new UIReportBatchLine { Order = 123, Group = "Sales", Name = "Customer Payment [Salesperson]", ReportType = ReportTypes.R_SALESPERSONPAYMENT });

                    // Don't remove or insert any others - breaks user customised reports!
                    
                    dict.Add("218", new UIReportBatchLine { Order = 124, Group = "Sales", Name = "Sales Register Detail [All Sales]", ReportType = ReportTypes.R_SALESREGISTERDETAIL });

                    // Order 125 mixes the GIS files, invoice transactions and referral source
                    // lines. Id 143 is named "Referral Source" while its ReportType is
                    // R_CLOSEDSALESLIST; the code keys only on the ReportType.
                    dict.Add("100", new UIReportBatchLine { Order = 125, Group = "Sales", Name = "GIS Customers", ReportType = ReportTypes.R_GIS_CUSTOMER_FILE });
                    dict.Add("101", new UIReportBatchLine { Order = 125, Group = "Sales", Name = "GIS Sales", ReportType = ReportTypes.R_GIS_SALES });
                    dict.Add("52", new UIReportBatchLine { Order = 125, Group = "Sales", Name = "Invoice Transactions [Accrual]", ReportType = ReportTypes.R_INVOICETRANSACTIONAL });
                    dict.Add("143", new UIReportBatchLine { Order = 125, Group = "Sales", Name = "Referral Source", ReportType = ReportTypes.R_CLOSEDSALESLIST });

                    // Don't remove or insert any others - breaks user customised reports!
                    dict.Add("254", new UIReportBatchLine { Order = 126, Group = "Sales", Name = "Sales & Receivables Journal", ReportType = ReportTypes.R_SALESJOURNAL });

                    dict.Add("257", new UIReportBatchLine { Order = 127, Group = "Sales", Name = "Recurring Sales Transactions", ReportType = ReportTypes.R_RECURRENTSALESTRX });
                    // Third use of R_RECURRENTLIST, now under Sales with id 281. Its key "Sales_"
                    // plus the type's number is unique because no other Sales line uses this type.
                    dict.Add("281", new UIReportBatchLine { Order = 127, Group = "Sales", Name = "Recurring Transactions List", ReportType = ReportTypes.R_RECURRENTLIST });
                    
                    // Don't remove or insert any others - breaks user customised reports!
                    dict.Add("284", new UIReportBatchLine { Order = 128, Group = "Sales", Name = "To Do List - Receivables", ReportType = ReportTypes.R_RECEIVABLECOLLECTIONS });
                    dict.Add("283", new UIReportBatchLine { Order = 128, Group = "Sales", Name = "To Do List - Recurring Sales", ReportType = ReportTypes.R_DASHBOARDRECURRENTSALES });
                    dict.Add("46", new UIReportBatchLine { Order = 128, Group = "Sales", Name = "To Do List - Orders To Be Shipped/Received", ReportType = ReportTypes.R_ORDERSTOBESHIPPED });

                    // Time Billing starts at Order 129. Names in this group repeat across
                    // sub-headings, which is why Order and ReportType, not Name, tell the lines
                    // apart.
                    dict.Add("127", new UIReportBatchLine { Order = 129, Group = "Time Billing", Name = "Detail Report", ReportType = ReportTypes.R_TIMEBILL_DETAIL_REPORT });
                    dict.Add("126", new UIReportBatchLine { Order = 129, Group = "Time Billing", Name = "Diary Report", ReportType = ReportTypes.R_TIMEBILL_DIARY_REPORT });

                    // Don't remove or insert any others - breaks user customised reports!
                    dict.Add("121", new UIReportBatchLine { Order = 130, Group = "Time Billing", Name = "Slip Detail", ReportType = ReportTypes.R_TIMEBILL_UNPROCSLIP_DETAIL });

                    // Don't remove or insert any others - breaks user customised reports!
                    dict.Add("124", new UIReportBatchLine { Order = 131, Group = "Time Billing", Name = "Slip Summary", ReportType = ReportTypes.R_TIMEBILL_UNBILLEDSLIP_SUMMARY });
                    // "Slip Detail" is used here and at Orders 130, 133 and 134, all in the Time
                    // Billing group. Each has a different ReportType, so the LineIdDictionary keys
                    // do not collide; Order 132 is not used by any line.
                    dict.Add("125", new UIReportBatchLine { Order = 131, Group = "Time Billing", Name = "Slip Detail", ReportType = ReportTypes.R_TIMEBILL_UNBILLEDSLIP_DETAIL });
                    
                    // Don't remove or insert any others - breaks user customised reports!
                    dict.Add("122", new UIReportBatchLine { Order = 133, Group = "Time Billing", Name = "Slip Summary", ReportType = ReportTypes.M_TIMEBILL_INVOICEDSLIP_SUMMARY });
                    dict.Add("123", new UIReportBatchLine { Order = 133, Group = "Time Billing", Name = "Slip Detail", ReportType = ReportTypes.M_TIMEBILL_INVOICEDSLIP_DETAIL });

                    // Don't remove or insert any others - breaks user customised reports!
                    dict.Add("188", new UIReportBatchLine { Order = 134, Group = "Time Billing", Name = "Slip Summary", ReportType = ReportTypes.R_TIMEBILL_PROCESSEDSLIP_SUMMARY });
                    dict.Add("189", new UIReportBatchLine { Order = 134, Group = "Time Billing", Name = "Slip Detail", ReportType = ReportTypes.R_TIMEBILL_PROCESSEDSLIP_DETAIL });

                    // Don't remove or insert any others - breaks user customised reports!
                    dict.Add("128", new UIReportBatchLine { Order = 135, Group = "Time Billing", Name = "Hourly Summary", ReportType = ReportTypes.M_TIMEBILL_ACTIVITY_SUMMARY });
                    dict.Add("129", new UIReportBatchLine { Order = 135, Group = "Time Billing", Name = "Hourly Detail", ReportType = ReportTypes.M_TIMEBILL_ACTIVITY_DETAIL });

                    // Don't remove or insert any others - breaks user customised reports!
                    dict.Add("119", new UIReportBatchLine { Order = 136, Group = "Time Billing", Name = "Activities List", ReportType = ReportTypes.M_TIMEBILL_ACTIVITIES_LIST });
                    // Order 136 pairs the activities list with the unprocessed slips line; the
                    // Purchases group that follows starts at Order 137.
                    dict.Add("201", new UIReportBatchLine { Order = 136, Group = "Time Billing", Name = "Unprocessed Activity Slips", ReportType = ReportTypes.R_DASHBOARD_UNPROCESSEDACTIVITY_SLIPS });

                    // The Purchases ids 258 to 273 were added as a block but are spread over
                    // Orders 137, 138 and 139, so sub-headings come from Order, not from
                    // neighbouring ids.
                    dict.Add("260", new UIReportBatchLine { Order = 137, Group = "Purchases", Name = "Aged Payables [Summary]", ReportType = ReportTypes.R_SUAGEDSUMMARY });
                    dict.Add("259", new UIReportBatchLine { Order = 137, Group = "Purchases", Name = "Aged Payables [Detail]", ReportType = ReportTypes.R_SUAGEDDETAIL });
                    dict.Add("268", new UIReportBatchLine { Order = 137, Group = "Purchases", Name = "Payables Reconciliation [Summary]", ReportType = ReportTypes.R_PURCHASEINVOICEORBILLSUMM });
                    dict.Add("267", new UIReportBatchLine { Order = 137, Group = "Purchases", Name = "Payables Reconciliation [Detail]", ReportType = ReportTypes.R_PURCHASEINVOICEORBILLDETL });
                    dict.Add("287", new UIReportBatchLine { Order = 137, Group = "Purchases", Name = "Payables With Tax", ReportType = ReportTypes.R_PAYABLESWITHTAX });

                    dict.Add("258", new UIReportBatchLine { Order = 138, Group = "Purchases", Name = "Purchases [Item Summary]", ReportType = ReportTypes.R_ANALYSEINVENTORYSUMMARY });
                    dict.Add("265", new UIReportBatchLine { Order = 138, Group = "Purchases", Name = "Purchases [Item Detail]", ReportType = ReportTypes.R_ANALYSEINVENTORYDETAIL });
                    dict.Add("273", new UIReportBatchLine { Order = 138, Group = "Purchases", Name = "Analyse Purchases [Item Multi-Period]", ReportType = ReportTypes.R_ANALYSEINVENTORYMULTPERIOD });

                    dict.Add("266", new UIReportBatchLine { Order = 139, Group = "Purchases", Name = "Purchases [Supplier Summary]", ReportType = ReportTypes.R_ANALYSESUPPLIERSUMMARY });
                    dict.Add("270", new UIReportBatchLine { Order = 139, Group = "Purchases", Name = "Purchases [Supplier Detail]", ReportType = ReportTypes.R_ANALYSESUPPLIERDETAIL });
                    dict.Add("262", new UIReportBatchLine { Order = 139, Group = "Purchases", Name = "Analyse Purchases [Supplier]", ReportType = ReportTypes.R_ANALYSESUPPLIER });
                    dict.Add("264", new UIReportBatchLine { Order = 139, Group = "Purchases", Name = "Analyse Purchases [Supplier - FY Comparison]", ReportType = ReportTypes.R_ANALYSESUPPLIERCOMPARE });
                    dict.Add("272", new UIReportBatchLine { Order = 139, Group = "Purchases", Name = "Analyse Purchases [Supplier Multi-Period]", ReportType = ReportTypes.R_ANALYSESUPPLIERINMULTPERIOD });
                    // Supplier Ledger, id 279, joins the supplier sub-heading at Order 139 even
                    // though its id is higher than the others.
                    dict.Add("279", new UIReportBatchLine { Order = 139, Group = "Purchases", Name = "Supplier Ledger", ReportType = ReportTypes.R_SUPPLIERLEDGER });

                    // Don't remove or insert any others - breaks user customised reports!
                    dict.Add("151", new UIReportBatchLine { Order = 140, Group = "Purchases", Name = "Purchase Register Detail [All Purchases]", ReportType = ReportTypes.R_PURCHASEREGISTERDETAIL });
                    // Order 140 pairs the full purchase register with the open item receipts
                    // register; id 217 uses the R_OPENORDERS type.
                    dict.Add("217", new UIReportBatchLine { Order = 140, Group = "Purchases", Name = "Purchase Register [Open Item Receipts]", ReportType = ReportTypes.R_OPENORDERS });

                    dict.Add("135", new UIReportBatchLine { Order = 141, Group = "Purchases", Name = "Supplier Payment History", ReportType = ReportTypes.R_SUPPLIERPAYMENTHISTORY });
                    dict.Add("68", new UIReportBatchLine { Order = 141, Group = "Purchases", Name = "Supplier Payments", ReportType = ReportTypes.R_PAYSUPPLIER });
                    
                    // Don't remove or insert any others - breaks user customised reports!
                    dict.Add("53", new UIReportBatchLine { Order = 142, Group = "Purchases", Name = "Bill Transactions [Accrual]", ReportType = ReportTypes.R_BILLTRANSACTIONAL });
                    dict.Add("105", new UIReportBatchLine { Order = 142, Group = "Purchases", Name = "Purchases History by Supplier", ReportType = ReportTypes.R_SUPPLIERHISTORY });

                    dict.Add("250", new UIReportBatchLine { Order = 143, Group = "Purchases", Name = "Purchases & Payables Journal", ReportType = ReportTypes.R_PURCHAES_JOURNAL });

                    dict.Add("19", new UIReportBatchLine { Order = 144, Group = "Purchases", Name = "Recurring Purchase Transactions", ReportType = ReportTypes.R_RECURRENTPURCHASETRX });
                    // Fourth use of R_RECURRENTLIST, under Purchases with id 200. A new group that
                    // lists this type again needs a Group text not used by any other line of that
                    // type.
                    dict.Add("200", new UIReportBatchLine { Order = 144, Group = "Purchases", Name = "Recurring Transactions List", ReportType = ReportTypes.R_RECURRENTLIST });
                    
                    // Order 145 holds the Purchases to-do lines. Ids 44, 67 and 269 are not in
                    // numeric order, which does not matter because Order decides their
                    // sub-heading.
                    dict.Add("44", new UIReportBatchLine { Order = 145, Group = "Purchases", Name = "To Do List - Payables", ReportType = ReportTypes.R_PAYABLEREMINDERS });
                    dict.Add("67", new UIReportBatchLine { Order = 145, Group = "Purchases", Name = "To Do List - Recurring Purchases", ReportType = ReportTypes.R_DASHBOARDRECURRENTPURCHASE });
                    dict.Add("269", new UIReportBatchLine { Order = 145, Group = "Purchases", Name = "To Do List - Expiring Discounts", ReportType = ReportTypes.R_PAYMENTDISCOUNTS });
                    
                    // Payroll starts at Order 146 with eight lines, including id 801 for
                    // timesheets and id 212 with an M_ type for unprocessed timesheets.
                    dict.Add("89", new UIReportBatchLine { Order = 146, Group = "Payroll", Name = "Activity Summary", ReportType = ReportTypes.R_ACTIVITIESSUMMARY });
                    dict.Add("90", new UIReportBatchLine { Order = 146, Group = "Payroll", Name = "Activity Detail", ReportType = ReportTypes.R_ACTIVITIESDETAIL });
                    dict.Add("76", new UIReportBatchLine { Order = 146, Group = "Payroll", Name = "Employment Details", ReportType = ReportTypes.R_EMPLOYEESLIST });
                    dict.Add("69", new UIReportBatchLine { Order = 146, Group = "Payroll", Name = "Register Summary", ReportType = ReportTypes.R_PAYROLLSUMMARY });
                    dict.Add("70", new UIReportBatchLine { Order = 146, Group = "Payroll", Name = "Register Detail", ReportType = ReportTypes.R_PAYROLLDETAIL });
                    dict.Add("108", new UIReportBatchLine { Order = 146, Group = "Payroll", Name = "Payroll Advice", ReportType = ReportTypes.R_PAYMENTADVICE });
                    dict.Add("801", new UIReportBatchLine { Order = 146, Group = "Payroll", Name = "Timesheets", ReportType = ReportTypes.R_TIMESHEET });
                    dict.Add("212", new UIReportBatchLine { Order = 146, Group = "Payroll", Name = "Unprocessed Timesheets", ReportType = ReportTypes.M_TIMESHEETINBOX });

                    // Order 147 groups the accrual and employee advice lines; names such as
                    // "Accrual by Fund Summary" and "Accrual by Fund Detail" differ only in
                    // wording, but each line has its own ReportType.
                    dict.Add("185", new UIReportBatchLine { Order = 147, Group = "Payroll", Name = "Accrual by Category", ReportType = ReportTypes.R_USERACCRUALCATEGORY });
                    dict.Add("148", new UIReportBatchLine { Order = 147, Group = "Payroll", Name = "Accrual by Fund Summary", ReportType = ReportTypes.R_FUNDACCRUALSUMMARY });
                    dict.Add("177", new UIReportBatchLine { Order = 147, Group = "Payroll", Name = "Accrual by Fund Detail", ReportType = ReportTypes.R_FUNDACCRUALDETAIL });
                    dict.Add("109", new UIReportBatchLine { Order = 147, Group = "Payroll", Name = "Employee Advice Summary", ReportType = ReportTypes.R_PAYEEADVICESUMMARY });
                    dict.Add("184", new UIReportBatchLine { Order = 147, Group = "Payroll", Name = "Employee Advice Detail", ReportType = ReportTypes.R_PAYEEADVICEDETAIL });

                    // The Payroll sub-headings from Order 148 to 154 hold one or two lines each;
                    // each single-line Order forms its own sub-heading.
                    dict.Add("183", new UIReportBatchLine { Order = 148, Group = "Payroll", Name = "Payments by Employee", ReportType = ReportTypes.R_PAYMENTSBYEMPLOYEE });
                    dict.Add("178", new UIReportBatchLine { Order = 148, Group = "Payroll", Name = "Payments by Fund", ReportType = ReportTypes.R_PAYMENTSBYFUND });

                    dict.Add("88", new UIReportBatchLine { Order = 149, Group = "Payroll", Name = "Payroll Category Transactions", ReportType = ReportTypes.R_USERPAYROLLCATEGORY });
                    dict.Add("71", new UIReportBatchLine { Order = 149, Group = "Payroll", Name = "Payroll Summary", ReportType = ReportTypes.R_PAYROLLSUMMARYBYCATEGORY });
                    
                    dict.Add("94", new UIReportBatchLine { Order = 150, Group = "Payroll", Name = "Balance Summary", ReportType = ReportTypes.R_BALANCESSUMMARY });
                    dict.Add("95", new UIReportBatchLine { Order = 150, Group = "Payroll", Name = "Balance Detail", ReportType = ReportTypes.R_BALANCESDETAIL });

                    dict.Add("206", new UIReportBatchLine { Order = 151, Group = "Payroll", Name = "Payroll Liabilities By Category", ReportType = ReportTypes.R_USERPAYLIABILITYCATEGORY });
                    dict.Add("213", new UIReportBatchLine { Order = 151, Group = "Payroll", Name = "Liabilities Payment Register", ReportType = ReportTypes.R_LIABILITYPAYMENTREGISTER });

                    // Order 152 holds the two payroll tax lines, ids 221 and 222, with types
                    // R_AUTOPAYROLLTAX and R_AUTOPAYROLLTAXLIABILITY.
                    dict.Add("221", new UIReportBatchLine { Order = 152, Group = "Payroll", Name = "Payroll Tax", ReportType = ReportTypes.R_AUTOPAYROLLTAX });
                    dict.Add("222", new UIReportBatchLine { Order = 152, Group = "Payroll", Name = "Amount by Category (Payroll Tax)", ReportType = ReportTypes.R_AUTOPAYROLLTAXLIABILITY });

                    dict.Add("81", new UIReportBatchLine { Order = 153, Group = "Payroll", Name = "Payroll Journal", ReportType = ReportTypes.R_PAYROLLJOURNAL });

                    dict.Add("199", new UIReportBatchLine { Order = 154, Group = "Payroll", Name = "Standard Pay Details", ReportType = ReportTypes.R_DEFAULTPAY });

                    // Inventory starts at Order 155 with ten lines. Ids 39 and 40 use the types
                    // R_ANALYSEASSET and R_ANALYSEASSETDETAIL; the display names do not have to
                    // match the type names.
                    dict.Add("35", new UIReportBatchLine { Order = 155, Group = "Inventory", Name = "Items List Summary", ReportType = ReportTypes.R_STOCKLIST });
                    dict.Add("165", new UIReportBatchLine { Order = 155, Group = "Inventory", Name = "Items Register Summary", ReportType = ReportTypes.R_STOCKREGISTERSUMMARY });
                    dict.Add("166", new UIReportBatchLine { Order = 155, Group = "Inventory", Name = "Items Register Detail", ReportType = ReportTypes.R_STOCKREGISTER });
                    dict.Add("164", new UIReportBatchLine { Order = 155, Group = "Inventory", Name = "Item Transactions", ReportType = ReportTypes.R_STOCKTRANSACTIONAL });
                    dict.Add("167", new UIReportBatchLine { Order = 155, Group = "Inventory", Name = "Inventory Value Reconciliation", ReportType = ReportTypes.R_INVENTORYRECONCILIATION });
                    dict.Add("39", new UIReportBatchLine { Order = 155, Group = "Inventory", Name = "Analyse Inventory Summary", ReportType = ReportTypes.R_ANALYSEASSET });
                    dict.Add("40", new UIReportBatchLine { Order = 155, Group = "Inventory", Name = "Analyse Inventory Detail", ReportType = ReportTypes.R_ANALYSEASSETDETAIL });
                    dict.Add("55", new UIReportBatchLine { Order = 155, Group = "Inventory", Name = "Auto-Build Items", ReportType = ReportTypes.R_AUTOBUILDREPORTS });
                    dict.Add("38", new UIReportBatchLine { Order = 155, Group = "Inventory", Name = "Inventory Count Sheet", ReportType = ReportTypes.R_STOCKTAKE });
                    dict.Add("106", new UIReportBatchLine { Order = 155, Group = "Inventory", Name = "Item Sales History", ReportType = ReportTypes.R_STOCKHISTORY });

                    // Order 156 holds the three price reports, ids 36, 134 and 37.
                    dict.Add("36", new UIReportBatchLine { Order = 156, Group = "Inventory", Name = "Price Summary", ReportType = ReportTypes.R_PRICESUMMARY });
                    dict.Add("134", new UIReportBatchLine { Order = 156, Group = "Inventory", Name = "Price Detail", ReportType = ReportTypes.R_PRICEDETAIL });
                    dict.Add("37", new UIReportBatchLine { Order = 156, Group = "Inventory", Name = "Price Analysis", ReportType = ReportTypes.R_PRICEANALYSIS });

                    dict.Add("4", new UIReportBatchLine { Order = 157, Group = "Inventory", Name = "Inventory Journal", ReportType = ReportTypes.R_INVENTORYJOURNAL });
                    // This is the only line whose ReportType comes from
                    // Libraries.Reports.Constants.ReportTypeID rather than ReportTypes.
                    // LineIdDictionary casts it to int the same way, so its integer value must not
                    // match another Inventory line's type value.
                    dict.Add("215", new UIReportBatchLine { Order = 158, Group = "Inventory", Name = "", ReportType = Libraries.Reports.Constants.ReportTypeID.INVDetailReport });
                    // Order 159 gives the stock alert to-do line a sub-heading of its own after
                    // the inventory journal (157) and the line above (158).
                    dict.Add("47", new UIReportBatchLine { Order = 159, Group = "Inventory", Name = "To Do List - Stock Alert", ReportType = ReportTypes.R_STOCKALERT });

                    // now the card reports

                    dict.Add("41", new UIReportBatchLine { Order = 160, Group = "Card", Name = "Card List [Summary]", ReportType = ReportTypes.R_DIRECTORDETAIL });
                    dict.Add("66", new UIReportBatchLine { Order = 160, Group = "Card", Name = "Card List [Detail]", ReportType = ReportTypes.R_DIRECTORDETAILEXP });
                    dict.Add("80", new UIReportBatchLine { Order = 160, Group = "Card", Name = "Address List", ReportType = ReportTypes.R_ADDRESSLIST });
                    dict.Add("51", new UIReportBatchLine { Order = 160, Group = "Card", Name = "Card Transactions [Accrual]", ReportType = ReportTypes.R_DIRECTORYTRANSACTIONAL });
                    dict.Add("42", new UIReportBatchLine { Order = 160, Group = "Card", Name = "Contact Log", ReportType = ReportTypes.R_CONTACTLOG });
                    dict.Add("43", new UIReportBatchLine { Order = 160, Group = "Card", Name = "Identifiers", ReportType = ReportTypes.R_DIRECTORYIDENTIFIERS });

                    dict.Add("99", new UIReportBatchLine { Order = 160, Group = "Card", Name = "GIS Card File", ReportType = ReportTypes.R_GIS_DIRECTORY_FILE });
                    // Order 901 is larger than every other Order in this table (the next highest
                    // is 160), so this line's sub-heading comes after all the others in Order
                    // terms.
                    dict.Add("48", new UIReportBatchLine { Order = 901, Group = "Card", Name = "To Do List - Overdue Contacts", ReportType = ReportTypes.R_OVERDUECONTACTS });


                    // The finished table is stored only now. Later calls to SetRegion no longer
                    // change it, because the null check above skips the build from here on.
                    _batchLineDictionary = dict;
                }

                // Returns the shared instance itself. Any change a caller makes shows up for every
                // later reader, and it is not carried into LineIdDictionary if that table has
                // already been built.
                return _batchLineDictionary;
            }
        }

        /// <summary>
        /// Static cache for the catalogue; it is null until the first successful read of
        /// BatchLineDictionary and is never reset by this class.
        /// </summary>
        private static Dictionary<string, IRptBatchLine> _batchLineDictionary;

        /// <summary>
        /// Reverse lookup from a Group and report type to the catalogue id. The key is the line's
        /// Group, an underscore, then the integer value of its ReportType; the value is the id key
        /// used in BatchLineDictionary.
        /// </summary>
        public static Dictionary<string, string> LineIdDictionary
        {
            get
            {
                // Built on the first read and cached like the catalogue. If an Add below throws,
                // the field stays null and the next read rebuilds from the start.
                if(_lineIdDictionary == null)
                {
                    Dictionary<string, string> dict = new Dictionary<string, string>();

                    // Reading BatchLineDictionary here builds the catalogue with the current
                    // region if it has not been built yet, so the first read of either property
                    // fixes the region for both.
                    foreach (KeyValuePair<string, IRptBatchLine> line in BatchLineDictionary)
                    {
                        // For example, a line with Group "Accounts" whose ReportType has integer
                        // value N gives the key "Accounts_N". Name plays no part, so lines that
                        // differ only by Name would produce the same key.
                        string id = line.Value.Group + "_" + ((int)line.Value.ReportType).ToString();

                        // Add throws ArgumentException if two lines share both Group and
                        // ReportType. Repeated names such as the Time Billing "Slip Detail" lines
                        // do not collide because their types differ, and the four R_RECURRENTLIST
                        // lines differ by Group.
                        dict.Add( id, line.Key);
                    }

                    // Stored only after every line has been added, so the cache holds either
                    // nothing or the whole reverse table.
                    _lineIdDictionary =dict;

                }

                // Returns the shared instance. Its content reflects BatchLineDictionary as it was
                // when this table was first built; later edits to the catalogue are not carried
                // over.
                return _lineIdDictionary;

            }
        }

        /// <summary>
        /// Static cache for the reverse lookup; it stays null until LineIdDictionary is first read
        /// successfully.
        /// </summary>
        private static Dictionary<string, string> _lineIdDictionary;
    }
}
