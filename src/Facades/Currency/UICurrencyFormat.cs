/*
 * Exposes a currency format business object to the UI as a set of properties, most of which read
 * and write straight through to the wrapped ICurrencyFormat held in BusinessObject. No state is
 * kept here, so every change lands on the business object at once. Three members do not touch the
 * business object: DecimalPlaces is fixed, and the two amount hints are empty.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Currency
{
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UICurrencyFormat : UIObject<ICurrencyFormat>
    {
        public UICurrencyFormat(ICurrencyFormat format) : base(format) { }

        public string CurrencyName
        {
            get
            {
                return BusinessObject.CurrencyName;
            }
            set
            {
                BusinessObject.CurrencyName = value;
            }
        }

        /// <summary>
        /// The mapping attribute appears on each property whose UI name differs from the business
        /// property it wraps, and names that business property; CurrencyName, NegativeNumberFormat
        /// and DisplayLeadingZeros share their names and carry none.
        /// </summary>
        [BusinessEntityPropertyMapping("CurrencyCode")]
        public string Code
        {
            get
            {
                return BusinessObject.CurrencyCode;
            }
            set
            {
                BusinessObject.CurrencyCode = value;
            }
        }

        [BusinessEntityPropertyMapping("CurrencySymbol")]
        public string Symbol
        {
            get
            {
                return BusinessObject.CurrencySymbol;
            }
            set
            {
                BusinessObject.CurrencySymbol = value;
            }
        }

        public CurrencyNegativeNumberFormat NegativeNumberFormat
        {
            get
            {
                return BusinessObject.NegativeNumberFormat;
            }
            set
            {
                BusinessObject.NegativeNumberFormat = value;
            }
        }

        [BusinessEntityPropertyMapping("PositionOfCurrencySymbol")]
        public CurrencyPositionOfSymbol CurrencySymbolPosition
        {
            get
            {
                return BusinessObject.PositionOfCurrencySymbol;
            }
            set
            {
                BusinessObject.PositionOfCurrencySymbol = value;
            }
        }

        [BusinessEntityPropertyMapping("DecimalSymbol")]
        public string DecimalPlaceSymbol
        {
            get
            {
                return BusinessObject.DecimalSymbol;
            }
            set
            {
                BusinessObject.DecimalSymbol = value;
            }
        }

        /// <summary>
        /// Fixed at 2 whatever the business object holds, and there is no setter, so the decimal
        /// count cannot be changed through this wrapper.
        /// </summary>
        public int DecimalPlaces
        {
            get
            {
                return 2;
            }
        }

        [BusinessEntityPropertyMapping("DigitGroupingSymbol")]
        public string GroupingSymbol
        {
            get
            {
                return BusinessObject.DigitGroupingSymbol;
            }
            set
            {
                BusinessObject.DigitGroupingSymbol = value;
            }
        }

        /// <summary>
        /// Nullable, and null passes through unchanged in both directions.
        /// </summary>
        [BusinessEntityPropertyMapping("NumberOfDigitsInGroup")]
        public int? GroupingSize
        {
            get
            {
                return BusinessObject.NumberOfDigitsInGroup;
            }
            set
            {
                BusinessObject.NumberOfDigitsInGroup = value;
            }
        }

        public bool DisplayLeadingZeros
        {
            get
            {
                return BusinessObject.DisplayLeadingZeros;
            }
            set
            {
                BusinessObject.DisplayLeadingZeros = value;
            }
        }

        /// <summary>
        /// Both hints return an empty string here, whereas UIForeignCurrency formats a sample
        /// amount for its properties of the same names.
        /// </summary>
        public string PositiveAmountHint
        {
            get
            {
                return string.Empty;
            }
        }

        public string NegativeAmountHint
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
