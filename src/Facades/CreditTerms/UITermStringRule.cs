/*
 * Base for the term text rules, adding a helper that prints a day count as digits and zero as
 * nothing, so 30 gives "30" and 0 gives "".
 */
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CreditTerms
{
    public abstract class UITermStringRule : IUITermStringRule
    {
        public abstract bool IsMatch(UITerm uiTerm);

        public abstract string ConvertUITerm(UITerm uiTerm, IUIContext context);

        protected string GetFormattedString(int number)
        {
            return number != 0 ? number.ToString() : "";
        }
    }
}
