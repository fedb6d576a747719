/*
 * Holds six text rules, each matching one PaymentType. Cash on delivery and prepaid return fixed
 * text. The two day-count rules choose a format by which of the discount and balance day counts
 * are zero. The two day-of-month rules use the combo enums, localised through
 * context.ProductProfile. The discount is formatted with up to two decimals and no trailing zeros,
 * so 2.5 prints as "2.5" and 2 as "2".
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.CreditTerms
{
    /// <summary>
    /// Fixed text; no day or discount values are used.
    /// </summary>
    public class CashOnDeliveryStringRule : UITermStringRule
    {
        public override bool IsMatch(UITerm uiTerm)
        {
            return uiTerm.PaymentType == TermsPaymentType.CashOnDelivery;
        }

        public override string ConvertUITerm(UITerm uiTerm, IUIContext context)
        {
            return "C.O.D.";
        }
    }

    public class DayOfMonthAfterEOMStringRule : UITermStringRule
    {
        public override bool IsMatch(UITerm uiTerm)
        {
            return uiTerm.PaymentType == TermsPaymentType.DayOfMonthAfterEOM;
        }

        public override string ConvertUITerm(UITerm uiTerm, IUIContext context)
        {
            // A combo value of 0 or less means a stored discount day of 1 or lower, which is
            // printed as "1st" rather than as localised text.
            if (System.Convert.ToInt32(uiTerm.NumberOfDaysForDiscountCombo) <= 0)
            {
                return string.Format("{0:####0.##}% 1st Net {1} after EOM",
                                       uiTerm.DiscountForEarlyPayment,
                                       uiTerm.NumberOfDaysForBalanceDueCombo.GetLocalisedText(context.ProductProfile));
            }
            return string.Format("{0:####0.##}% {1} Net {2} after EOM",
                                        uiTerm.DiscountForEarlyPayment,
                                        uiTerm.NumberOfDaysForDiscountCombo.GetLocalisedText(context.ProductProfile),
                                        uiTerm.NumberOfDaysForBalanceDueCombo.GetLocalisedText(context.ProductProfile));
        }
    }

    public class InAGivenNumberOfDaysStringRule : UITermStringRule
    {
        public override bool IsMatch(UITerm uiTerm)
        {
            return uiTerm.PaymentType == TermsPaymentType.InNumberOfDays;
        }

        public override string ConvertUITerm(UITerm uiTerm, IUIContext context)
        {
            // Example: discount 2, discount days 10 and balance days 30 reach the last branch and
            // give "2% 10 Net 30"; 0 and 30 give "2% Net 30".
            if (System.Convert.ToInt32(uiTerm.NumberOfDaysForDiscount) <= 0
                && System.Convert.ToInt32(uiTerm.NumberOfDaysForBalanceDue) == 0)
            {
                return string.Format("{0:####0.##}% Net", uiTerm.DiscountForEarlyPayment);
            }
            if (System.Convert.ToInt32(uiTerm.NumberOfDaysForDiscount) == 0 &&
                System.Convert.ToInt32(uiTerm.NumberOfDaysForBalanceDue) > 0)
            {
                return string.Format("{0:####0.##}% Net {1}", uiTerm.DiscountForEarlyPayment, GetFormattedString(uiTerm.NumberOfDaysForBalanceDue));
            }
            if (System.Convert.ToInt32(uiTerm.NumberOfDaysForDiscount) > 0 &&
                System.Convert.ToInt32(uiTerm.NumberOfDaysForBalanceDue) == 0)
            {
                return string.Format("{0:####0.##}% {1} Net", uiTerm.DiscountForEarlyPayment, GetFormattedString(uiTerm.NumberOfDaysForDiscount));
            }
            if (System.Convert.ToInt32(uiTerm.NumberOfDaysForDiscount) > 0 &&
                System.Convert.ToInt32(uiTerm.NumberOfDaysForBalanceDue) > 0)
            {
                return string.Format("{0:####0.##}% {1} Net {2}",
                                     uiTerm.DiscountForEarlyPayment,
                                     GetFormattedString(uiTerm.NumberOfDaysForDiscount), GetFormattedString(uiTerm.NumberOfDaysForBalanceDue));
            }
            // Reached when the balance days are negative, or the discount days are negative while
            // the balance days are positive.
            return string.Empty;
        }
    }

    public class NumberOfDaysAfterEOMStringRule : UITermStringRule
    {
        public override bool IsMatch(UITerm uiTerm)
        {
            return uiTerm.PaymentType == TermsPaymentType.NumberOfDaysAfterEOM;
        }

        public override string ConvertUITerm(UITerm uiTerm, IUIContext context)
        {
            // Same branching as the rule above with "after EOM" appended, e.g. 0 and 30 give "2%
            // Net 30 after EOM".
            if (System.Convert.ToInt32(uiTerm.NumberOfDaysForDiscount) <= 0
                && System.Convert.ToInt32(uiTerm.NumberOfDaysForBalanceDue) == 0)
            {
                return string.Format("{0:####0.##}% Net after EOM", uiTerm.DiscountForEarlyPayment);
            }
            if (System.Convert.ToInt32(uiTerm.NumberOfDaysForDiscount) == 0 &&
                System.Convert.ToInt32(uiTerm.NumberOfDaysForBalanceDue) > 0)
            {
                return string.Format("{0:####0.##}% Net {1} after EOM", uiTerm.DiscountForEarlyPayment, GetFormattedString(uiTerm.NumberOfDaysForBalanceDue));
            }
            if (System.Convert.ToInt32(uiTerm.NumberOfDaysForDiscount) > 0 &&
                System.Convert.ToInt32(uiTerm.NumberOfDaysForBalanceDue) == 0)
            {
                return string.Format("{0:####0.##}% {1} Net after EOM", uiTerm.DiscountForEarlyPayment, GetFormattedString(uiTerm.NumberOfDaysForDiscount));
            }
            if (System.Convert.ToInt32(uiTerm.NumberOfDaysForDiscount) > 0 &&
                System.Convert.ToInt32(uiTerm.NumberOfDaysForBalanceDue) > 0)
            {
                return string.Format("{0:####0.##}% {1} Net {2} after EOM",
                                     uiTerm.DiscountForEarlyPayment,
                                     GetFormattedString(uiTerm.NumberOfDaysForDiscount),
                                     GetFormattedString(uiTerm.NumberOfDaysForBalanceDue));
            }
            // As above, negative day counts that fall outside all four branches give an empty
            // string.
            return string.Empty;
        }
    }

    public class OnADayOfTheMonthStringRule : UITermStringRule
    {
        public override bool IsMatch(UITerm uiTerm)
        {
            return uiTerm.PaymentType == TermsPaymentType.DayOfMonth;
        }

        public override string ConvertUITerm(UITerm uiTerm, IUIContext context)
        {
            // Same as the after-EOM variant, minus the suffix: a discount day at or below the
            // first prints "1st".
            if (System.Convert.ToInt32(uiTerm.NumberOfDaysForDiscountCombo) <= 0)
            {
                return string.Format("{0:####0.##}% 1st Net {1}",
                                       uiTerm.DiscountForEarlyPayment,
                                       uiTerm.NumberOfDaysForBalanceDueCombo.GetLocalisedText(context.ProductProfile));
            }
            return string.Format("{0:####0.##}% {1} Net {2}",
                                        uiTerm.DiscountForEarlyPayment,
                                        uiTerm.NumberOfDaysForDiscountCombo.GetLocalisedText(context.ProductProfile),
                                        uiTerm.NumberOfDaysForBalanceDueCombo.GetLocalisedText(context.ProductProfile));
        }
    }

    /// <summary>
    /// Fixed text; the context is unused.
    /// </summary>
    public class PrepaidStringRule : UITermStringRule
    {
        public override bool IsMatch(UITerm uiTerm)
        {
            return uiTerm.PaymentType == TermsPaymentType.Prepaid;
        }

        public override string ConvertUITerm(UITerm uiTerm, IUIContext context)
        {
            return "Prepaid";
        }
    }
}
