// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IIntCompanySettings : ICompanySettings
    {
        string BackupDirName { get; set; }
        DateTime? BankFeedLastRequest { get; set; }
        string CashReceiptPrefix { get; set; }
        byte[] ChangeCtr { get; }
        int? DefaultCustomerAccountRecordId { get; set; }
        int? DefaultCustomerPaymentMethodRecordId { get; set; }
        short DefaultPurchaseLayout { get; set; }
        short DefaultSaleLayout { get; set; }
        int? DefaultSupplierAccountRecordId { get; set; }
        int? DefaultSupplierPaymentMethodRecordId { get; set; }
        bool DisplayFormFilter { get; set; }
        string GeneralAccountingPrefix { get; set; }
        string InventoryPrefix { get; set; }
        bool IsFridayBusinessDay { get; set; }
        bool IsMondayBusinessDay { get; set; }
        bool IsSaturdayBusinessDay { get; set; }
        bool IsSundayBusinessDay { get; set; }
        bool IsThursdayBusinessDay { get; set; }
        bool IsTuesdayBusinessDay { get; set; }
        bool IsWednesdayBusinessDay { get; set; }
        DateTime? LastBackupDate { get; set; }
        int LastCashReceiptNumber { get; set; }
        int LastPurchInvoiceNumber { get; set; }
        int LastSaleInvoiceNumber { get; set; }
        DateTime? LastVerificationDate { get; set; }
        ICurrencyFormat LocalCurrencyFormat { get; }
        bool Purge13 { get; set; }
        DateTime? PurgeDate { get; set; }
        DateTime? PurgePurchaseDetailsDate { get; set; }
        DateTime? PurgePurchasesDate { get; set; }
        DateTime? PurgeSaleDetailsDate { get; set; }
        DateTime? PurgeSalesDate { get; set; }
        DateTime? SmartBillsLastRequest { get; set; }
        int SuperServiceStatus { get; set; }
        int SuperStatus { get; set; }
    }
}
