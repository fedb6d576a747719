namespace VALNEVIK.Huxley.Utilities.ARLive.Account
{
    /// <summary>
    /// Reads and writes account identifiers, which are the account type's digit, a dash and the
    /// account number, for example "1-1100".
    /// </summary>
    public static class AccountUtility
    {
        private const char Separator = '-';

        /// <summary>
        /// The number part of an identifier: "1-1100" gives "1100". An identifier without a dash is
        /// returned as it is.
        /// </summary>
        public static string GetAccountNumberFromIdentifier(string identifier)
        {
            return StringUtility.GetEndOfStringAfterDelimiter(identifier, Separator);
        }

        /// <summary>
        /// The identifier for an account number of the given account type, the number written with
        /// at least four digits: type 1 and number 1100 give "1-1100".
        /// </summary>
        public static string FormatAccountNumber(int accountType, int accountNumber)
        {
            return string.Format("{0}{1}{2:0000}", accountType, Separator, accountNumber);
        }
    }
}
