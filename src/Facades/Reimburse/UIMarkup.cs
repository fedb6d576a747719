/*
 * Holds markup pricing settings for the UI: a calculation method, an amount and a percent,
 * rounding settings and a markup type. It has a parameterless constructor that passes nothing to
 * the base. Every value lives in this object's own fields rather than in a wrapped object.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Reimburse
{
    public class UIMarkup : UIObject<IMarkup>
    {
        private CalculationMethod _calculationMethod;
        private RoundingMethod _roundingMethod;
        public UIMarkup() { }
        private RoundingDirection _roundingDirection;

        /// <summary>
        /// Exposed as int for binding and stored as the enum. The cast accepts any int, so a value
        /// outside the enum's defined members is stored unchanged. RoundingMethod works the same
        /// way.
        /// </summary>
        public int CalculationMethod
        {
            get { return (int)_calculationMethod; }
            set { _calculationMethod = (CalculationMethod)value; }
        }

        public decimal Amount { get; set; }
        public decimal Percent { get; set; }

        public int RoundingMethod
        {
            get { return (int)_roundingMethod; }
            set { _roundingMethod = (RoundingMethod)value; }
        }

        public decimal PriceMultipleOf { get; set; }
        public decimal PriceEndIn { get; set; }

        public RoundingDirection RoundingDirection
        {
            get { return _roundingDirection; }
            set { _roundingDirection = value; }
        }

        public MarkupType MarkupType { get; set; }

        /// <summary>
        /// Overwrites all eight settings from the source. The int properties round-trip the enum
        /// values unchanged, and a null source throws NullReferenceException.
        /// </summary>
        public void Copy(UIMarkup from)
        {
            CalculationMethod = from.CalculationMethod;
            Amount = from.Amount;
            Percent = from.Percent;
            RoundingMethod = from.RoundingMethod;
            PriceEndIn = from.PriceEndIn;
            PriceMultipleOf = from.PriceMultipleOf;
            RoundingDirection = from.RoundingDirection;
            MarkupType = from.MarkupType;
        }
    }
}
