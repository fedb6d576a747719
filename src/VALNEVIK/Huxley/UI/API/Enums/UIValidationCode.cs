namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Validation findings raised by the UI model itself; NoError (zero) means the value passed.
    /// </summary>
    public enum UIValidationCode
    {
        NoError,
        Error_UIPayLiabilityEvent_DateFromOutOfRange,
        Error_UIPayLiabilityEvent_DateToOutOfRange,
        InvalidTaxCodeForForeignCurrency,
        PaymentScheduleBalanceAmountTooSmall,
        PaymentScheduleBalanceDueDateRequired,
        PaymentScheduleDepositAmountTooSmall,
        PaymentScheduleDepositDueDateMustBeBeforeBalanceDueDate,
        SendEmailSettingsEmailAddress,
        SendEmailSettingsFromNotValid,
        SendEmailSettingsReplyToNotValid,
        TaxCodeCalculationMethodNotAllowedForForeignTransaction,
        TaxCodeCalculationMethodNotSupportedForForeignCurrency,
        TaxCodeNotAllowedForForeignTransaction,
        TaxCodeUnsupportedForForeignTransaction,
        TaxCreationNotAllowedOnForeignTransaction,
        TransactionDateAfterCompanyToday,
        BankFeedRuleAdvancedTotalPercentageNot100,
        BankFeedRuleConditionAmountCriteriaIsInvalid,
        BankFeedRuleConditionCriteriaValueMissing,
        BankFeedsNewLedgerCreatedAndLinkedToBankFeed,
        BankFeedsSelectedLedgerConnected,
    }
}
