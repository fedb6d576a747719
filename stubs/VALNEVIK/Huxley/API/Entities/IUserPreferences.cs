// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IUserPreferences : IAggregateRoot, IRowVersion
    {
        bool ApplyCustomerPaymentsToOldestInvoice { get; set; }
        bool ApplyPaymentsToOldestBill { get; set; }
        bool AutomaticRefreshLists { get; set; }
        bool AutoOnNewPurchase { get; set; }
        PreferencesAutomaticallyAction AutoOnNewPurchaseAction { get; set; }
        bool AutoOnNewSale { get; set; }
        PreferencesAutomaticallyAction AutoOnNewSaleAction { get; set; }
        byte[] ChangeCtr { get; }
        bool DefaultChequeAlreadyPrinted { get; set; }
        bool EnterEmulatesTab { get; set; }
        bool IncludeItemsonTimeBillingInvoices { get; set; }
        bool OpenWithToDoList { get; set; }
        bool PrintLabelsWithSales { get; set; }
        bool PrintPackingSlips { get; set; }
        PreferencesPrintPackingSlipsAction PrintPackingSlipsAction { get; set; }
        bool PromptForDataBackupOnClose { get; set; }
        bool PromptForDataVerificationWhenOpening { get; set; }
        bool PromptForOldTaxTables { get; set; }
        bool RoundTimerCalculatedTime { get; set; }
        PreferencesRoundTimerCalculatedTimeAction RoundTimerCalculatedTimeAction { get; set; }
        int RoundTimerCalculatedTimeIncrements { get; set; }
        bool SaveWindowSizes { get; set; }
        bool SearchAccountsByName { get; set; }
        bool SearchCustomersById { get; set; }
        bool SearchItemsByName { get; set; }
        bool ShowCurrencySymbols { get; set; }
        bool ShowCustomerPurchaseNumber { get; set; }
        bool ShowFieldHelp { get; set; }
        bool ShowSupplierInvoiceNumberInPayments { get; set; }
        bool UseBillingUnitForActivitySlips { get; set; }
        bool UseEasyFill { get; set; }
        bool UseExpandableEntryFields { get; set; }
        bool UseInternetHelp { get; set; }
        int UserRecordId { get; }
        PreferencesTimeBillingUnitAction UseTimeBillingAction { get; set; }
        bool WarnBeforeRecordingPostDatedTransactions { get; set; }
        bool WarnIfCustomerHasOutstandingCredit { get; set; }
        bool WarnIfSupplierOwesMe { get; set; }
    }
}
