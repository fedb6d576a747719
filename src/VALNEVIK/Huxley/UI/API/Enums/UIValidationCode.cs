namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Validation findings raised by the UI model itself; NoError (zero) means the value passed.
    /// </summary>
    public enum UIValidationCode
    {
        BankFeedRuleAdvancedTotalPercentageNot100,
        BankFeedRuleConditionAmountCriteriaIsInvalid,
        BankFeedRuleConditionCriteriaValueMissing,
        BankFeedsNewLedgerCreatedAndLinkedToBankFeed,
        BankFeedsSelectedLedgerConnected,
        NoError,
        BusinessRuleDateTodayOrEarlierValidationMessage,
        BusinessRuleUserDateValidationMessage,
        CantEnterDatesOverOneHundredYears,
        Error_UIPayLiabilityEvent_DateFromOutOfRange,
        Error_UIPayLiabilityEvent_DateToOutOfRange,
        InvalidTaxCodeForForeignCurrency,
        InvenventMovePostDatedAlert,
        PaymentScheduleBalanceAmountTooSmall,
        PaymentScheduleBalanceDueDateRequired,
        PaymentScheduleDepositAmountTooSmall,
        PaymentScheduleDepositDueDateMustBeBeforeBalanceDueDate,
        PostDatedTransaction,
        SendEmailSettingsEmailAddress,
        SendEmailSettingsFromNotValid,
        SendEmailSettingsReplyToNotValid,
        TaxCodeCalculationMethodNotAllowedForForeignTransaction,
        TaxCodeCalculationMethodNotSupportedForForeignCurrency,
        TaxCodeNotAllowedForForeignTransaction,
        TaxCodeUnsupportedForForeignTransaction,
        TaxCreationNotAllowedOnForeignTransaction,
        TransactionDateAfterCompanyToday,
        ERR_301,
        PaymentSchedule_ReceivableAmountBelowMinimumPrecision,
        CustomFieldSame,
        CustomListSame,
        PriceLevelSame,
        Valid = NoError,
        Required,
        OK = NoError,
    }
}
