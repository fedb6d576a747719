namespace VALNEVIK.Huxley.UI.Model.Facades.CashTransactions
{
    using CoreEntities = VALNEVIK.Huxley.API.Entities;

    /// <summary>
    ///     Helper methods for deciding on which side of the bank register a line is shown.
    /// </summary>
    internal class BankRegisterHelper
    {
        /// <summary>
        ///     Determines whether the account type is an asset account.
        /// </summary>
        /// <param name="accountType">The account type.</param>
        /// <returns><c>true</c> for an asset account; otherwise <c>false</c>.</returns>
        private static bool IsAssetAccount(CoreEntities.AccountType accountType)
        {
            // Only Asset counts; every other account type takes the non-asset path.
            return accountType == CoreEntities.AccountType.Asset;
        }

        /// <summary>
        ///     Determines whether a line is shown as a deposit.
        /// </summary>
        /// <param name="isCredit">Whether the line is a credit.</param>
        /// <param name="accountType">The account type code.</param>
        /// <returns><c>true</c> if the line is a deposit; otherwise <c>false</c>.</returns>
        public static bool IsForDeposit(bool isCredit, short accountType)
        {
            // Only the code 1 maps to Asset. Every other short value, including 0 and negative
            // values, is treated as non-asset.
            CoreEntities.AccountType type = accountType == 1 ? CoreEntities.AccountType.Asset : CoreEntities.AccountType.None;

            // For an asset account a debit is shown as a deposit. For any other account a credit
            // is shown as a deposit. For example, isCredit false with code 1 gives true, and the
            // same line with code 2 gives false.
            if (IsAssetAccount(type))
            {
                return !isCredit;
            }

            return isCredit;
        }
    }
}
