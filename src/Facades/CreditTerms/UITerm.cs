/*
 * Wraps a credit-term business object for the UI, passing most property reads and writes straight
 * through to it. On top of that it adds three things: a snapshot of the five term fields that can
 * be written back later, side effects on the day fields when the payment type changes, and
 * combo-box views of the two day fields shifted by one. Call TakeSnapShot before edits so that
 * RevertSnapShot has something to restore. ToString hands the term to UITermStringConverter, but
 * only when a Context is present.
 */
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CreditTerms
{
    public class UITerm : UIObject<ITerm>
    {
        /// <summary>
        /// Set by TakeSnapShot and cleared by every RevertSnapShot, so a second revert without a
        /// fresh snapshot changes nothing.
        /// </summary>
        private bool _snapShotTaken;

        private TermsPaymentType _Old_PaymentType { get; set; }
        private int _Old_NumberOfDaysForDiscount { get; set; }
        private int _Old_NumberOfDaysForBalanceDue { get; set; }
        private double _Old_DiscountForEarlyPayment { get; set; }
        private double _Old_ChargeForLatePayment { get; set; }

        /// <summary>
        /// Copies the five fields from BusinessObject into the _Old_ properties; calling it again
        /// overwrites the earlier snapshot.
        /// </summary>
        public void TakeSnapShot()
        {
            _Old_ChargeForLatePayment = BusinessObject.ChargeForLatePayment;
            _Old_DiscountForEarlyPayment = BusinessObject.DiscountForEarlyPayment;
            _Old_NumberOfDaysForBalanceDue = BusinessObject.NumberOfDaysForBalanceDue;
            _Old_NumberOfDaysForDiscount = BusinessObject.NumberOfDaysForDiscount;
            _Old_PaymentType = BusinessObject.PaymentType;
            _snapShotTaken = true;

        }

        /// <summary>
        /// Writes the saved values directly onto BusinessObject, so the PaymentType setter's
        /// day-field resets below do not run during a revert.
        /// </summary>
        public void RevertSnapShot()
        {
            if (_snapShotTaken)
            {
                BusinessObject.ChargeForLatePayment = _Old_ChargeForLatePayment;
                BusinessObject.DiscountForEarlyPayment = _Old_DiscountForEarlyPayment;
                BusinessObject.NumberOfDaysForBalanceDue = _Old_NumberOfDaysForBalanceDue;
                BusinessObject.NumberOfDaysForDiscount = _Old_NumberOfDaysForDiscount;
                BusinessObject.PaymentType = _Old_PaymentType;
            }
            // Cleared even when no snapshot existed, which leaves the flag false after any revert.
            _snapShotTaken = false;
        }

        public UITerm(ITerm term) : base(term)
        {
        }

        [BusinessEntityPropertyMapping("PaymentType")]
        public TermsPaymentType PaymentType
        {
            get { return BusinessObject.PaymentType; }
            set
            {
                // Assigning the current type again is a no-op, so repeated binding updates do not
                // reset the day fields.
                if (value != BusinessObject.PaymentType)
                {
                    // The previous type is kept because both blocks below decide on the old and
                    // new type together.
                    var current = BusinessObject.PaymentType;
                    BusinessObject.PaymentType = value;

                    switch (value)
                    {
                        case TermsPaymentType.Prepaid:
                        case TermsPaymentType.CashOnDelivery:
                        case TermsPaymentType.NumberOfDaysAfterEOM:
                        case TermsPaymentType.InNumberOfDays:
                            // Leaving a day-of-month type for a day-count type zeroes both day
                            // fields, e.g. DayOfMonth with 1 and 20 switched to InNumberOfDays
                            // gives 0 and 0. Moving between two day-count types keeps the values.
                            if (current == TermsPaymentType.DayOfMonth
                                || current == TermsPaymentType.DayOfMonthAfterEOM)
                            {
                                NumberOfDaysForBalanceDue = default(int);
                                NumberOfDaysForDiscount = default(int);
                            }
                            break;
                    }

                    if (value == TermsPaymentType.DayOfMonth
                        || value == TermsPaymentType.DayOfMonthAfterEOM)
                    {

                        // The reverse move, from a day-count type to a day-of-month type, sets
                        // discount day 1 and balance day 20. Switching between DayOfMonth and
                        // DayOfMonthAfterEOM touches neither field.
                        switch (current)
                        {
                            case TermsPaymentType.CashOnDelivery:
                            case TermsPaymentType.InNumberOfDays:
                            case TermsPaymentType.NumberOfDaysAfterEOM:
                            case TermsPaymentType.Prepaid:
                                NumberOfDaysForDiscount = 1;
                                NumberOfDaysForBalanceDue = 20;
                                break;
                        }

                    }
                }
            }
        }

        [BusinessEntityPropertyMapping("NumberOfDaysForDiscount")]
        public TermsDateOfMonth NumberOfDaysForDiscountCombo
        {
            get
            {
                // The stored day is one-based and the enum zero-based, so a stored 1 reads as enum
                // value 0.
                return (TermsDateOfMonth) BusinessObject.NumberOfDaysForDiscount - 1;
            }
            set
            {
                BusinessObject.NumberOfDaysForDiscount = (int) value + 1;
                // Choosing EOM for the discount also forces the balance due to EOM, going through
                // the combo setter so the same +1 offset applies.
                if (value == TermsDateOfMonth.EOM)
                {
                    NumberOfDaysForBalanceDueCombo = TermsDateOfMonth.EOM;
                }
                    
            }
        }

        /// <summary>
        /// Raw view of the same field as the combo above; the PaymentType setter and the day-count
        /// string rules use this one.
        /// </summary>
        [BusinessEntityPropertyMapping("NumberOfDaysForDiscount")]
        public int NumberOfDaysForDiscount
        {
            get { return BusinessObject.NumberOfDaysForDiscount; }
            set { BusinessObject.NumberOfDaysForDiscount = value; }
        }

        [BusinessEntityPropertyMapping("NumberOfDaysForBalanceDue")]
        public TermsDateOfMonth NumberOfDaysForBalanceDueCombo
        {
            get
            {
                return (TermsDateOfMonth) BusinessObject.NumberOfDaysForBalanceDue - 1;
            }
            set
            {
                BusinessObject.NumberOfDaysForBalanceDue = (int) value + 1;
            }
        }

        [BusinessEntityPropertyMapping("NumberOfDaysForBalanceDue")]
        public int NumberOfDaysForBalanceDue
        {
            get { return BusinessObject.NumberOfDaysForBalanceDue; }
            set { BusinessObject.NumberOfDaysForBalanceDue = value; }
        }

        [BusinessEntityPropertyMapping("DiscountForEarlyPayment")]
        public double DiscountForEarlyPayment
        {
            get { return BusinessObject.DiscountForEarlyPayment; }
            set { BusinessObject.DiscountForEarlyPayment = value; }
        }

        [BusinessEntityPropertyMapping("ChargeForLatePayment")]
        public double ChargeForLatePayment
        {
            get { return BusinessObject.ChargeForLatePayment; }
            set { BusinessObject.ChargeForLatePayment = value; }
        }


        /// <summary>
        /// Returns an empty string without a Context; otherwise a new converter picks the rule that
        /// matches PaymentType.
        /// </summary>
        public override string ToString()
        {
            var term = string.Empty;
            if (Context == null) return term;
            return new UITermStringConverter().ConvertTermString(this, Context);
        }
    }
}
