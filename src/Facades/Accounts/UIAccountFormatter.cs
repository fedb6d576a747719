/*
 * Builds indented display strings for account numbers and names in a tree-style list. Each level
 * after the first adds five spaces, and header accounts show blanks in place of their identifier
 * so their names line up with numbered rows.
 */
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public static class UIAccountFormatter
    {
        private static int NumberOfDefaultSpaces = 5;

        public static string PaddedAccountNumber(AccountType type, int level, string identifier)
        {
            // Header rows get six blanks instead of the identifier. For example, a level 2 header
            // yields 5 + 6 = 11 spaces.
            var displayNumber = (type == AccountType.Header) ? (new string(' ', NumberOfDefaultSpaces + 1)) : identifier;
            return SpacePadding(level) + displayNumber;
        }

        public static string PaddedAccountName(int level, string name)
        {
            return SpacePadding(level) + name;
        }

        private static string SpacePadding(int tabs)
        {
            // Level 1 or below gets no padding, and level 3 gets 5 * 2 = 10 spaces. Max keeps the
            // count from going negative, which would make the string constructor throw.
            return new string(' ', NumberOfDefaultSpaces*System.Math.Max(0, tabs - 1));
        }

        public static string AccountNumberAndName(AccountType type, string identifier, string name, int numberOfSpaces = 1)
        {
            // Name must not be null here. Trim strips surrounding whitespace before the parts are
            // joined.
            string filteredName = name.Trim();
            if (type == AccountType.Header)
            {
                const int COMBINED_NUMBER_AND_INDICATOR_LENGTH = 6;
                string numberAndindicator = new string(' ', COMBINED_NUMBER_AND_INDICATOR_LENGTH);
                return string.Format("{0}{1}", numberAndindicator, filteredName);
            }
            return string.Format("{0}{1}{2}", identifier, new string(' ', numberOfSpaces), filteredName);
        }
    }
}
