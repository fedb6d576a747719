/*
 * Defines day-of-month values for credit terms, and a rule that tests whether it applies to a UI
 * term and converts that term to a string.
 */
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CreditTerms
{
    /// <summary>
    /// First is 0, so each value is one less than its day number; for example, Tenth is 9,
    /// Thirtieth is 29 and EOM is 30.
    /// </summary>
    public enum TermsDateOfMonth
    {
        First,
        Second,
        Third,
        Fourth,
        Fifth,
        Sixth,
        Seventh,
        Eighth,
        Ninth,
        Tenth,
        Eleventh,
        Twelfth,
        Thirteenth,
        Fourteenth,
        Fifteenth,
        Sixteenth,
        Seventeenth,
        Eighteenth,
        Nineteenth,
        Twentieth,
        TwentyFirst,
        TwentySecond,
        TwentyThird,
        TwentyFourth,
        TwentyFifth,
        TwentySixth,
        TwentySeventh,
        TwentyEighth,
        TwentyNinth,
        Thirtieth,
        EOM
    }

    public interface IUITermStringRule
    {
        bool IsMatch(UITerm uiTerm);

        string ConvertUITerm(UITerm uiTerm, IUIContext context);

    }
}
