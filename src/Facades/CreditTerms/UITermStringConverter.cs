/*
 * Turns a UITerm into display text by asking each rule, in list order, whether it matches and then
 * using the first one that does.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CreditTerms
{
    public class UITermStringConverter : IUITermStringConverter
    {
        /// <summary>
        /// Each of the six rules matches exactly one PaymentType, so their order only matters if
        /// two rules ever match the same term.
        /// </summary>
        private readonly List<IUITermStringRule> _rules = new List<IUITermStringRule>
                                                      {
                                                          new CashOnDeliveryStringRule(),
                                                          new DayOfMonthAfterEOMStringRule(),
                                                          new InAGivenNumberOfDaysStringRule(),
                                                          new NumberOfDaysAfterEOMStringRule(),
                                                          new OnADayOfTheMonthStringRule(),
                                                          new PrepaidStringRule()
                                                      };

        public string ConvertTermString(UITerm uiTerm, IUIContext context)
        {
            // First throws InvalidOperationException when no rule matches, for example a
            // PaymentType outside the six covered here.
            return _rules.First(r => r.IsMatch(uiTerm)).ConvertUITerm(uiTerm,context);
        }
    }
}
