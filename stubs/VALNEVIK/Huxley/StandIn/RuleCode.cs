// Business-layer stand-in.
namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The codes of the stand-in business rules, one set for every service (the PrimaryCode of a
    /// validation result; zero means no finding).
    /// </summary>
    public enum RuleCode
    {
        None = 0,
        Required = 1001,
        NotUnique = 1002,
        OutOfRange = 1003,
        OutOfBalance = 1004,
        TooFewLines = 1005,
        StringRequired = 1006,
        EmailAddressNotValid = 1007,
        RecordMissing = 1008,
        NotAHeader = 1009,
        NothingToBill = 1010,
        NoEmployees = 1011,
        NegativeNetPay = 1012,
        HoursOutOfRange = 1013,
        PercentageOutOfRange = 1014,
        NotRegisteredForStp = 1015,
        CompanyAbnMissing = 1016,
        EmployeeTaxFileNumberMissing = 1017,
        LedgerAccountAlreadyLinked = 1018,
        SameAccountOnBothSides = 1019,
        AmountMustBePositive = 1020,
        NothingSelected = 1021,
        StatementDateBeforeTransaction = 1022,
        CardsNotCombinable = 1023,
        AppliedMoreThanOwed = 1024,
        AppliedMoreThanAvailable = 1025,
    }
}
