/*
 * Adapts an ICurrency to ICurrencyFormat. Code and name come from the currency. Every other
 * formatting setting is fixed to one preset: a "$" symbol before the amount, the negative sign
 * before the amount, "." decimals with two digits, and "," grouping in threes. Equality looks only
 * at code and name.
 */
using System.ComponentModel;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Currency
{
    public class CurrencyFormatWrapper : ICurrencyFormat
    {
        public CurrencyFormatWrapper(ICurrency currency)
        {
            // A null currency throws here, before any property is set.
            CurrencyCode = currency.Code;
            CurrencyName = currency.Name;
            CurrencySymbol = "$";
            PositionOfCurrencySymbol = CurrencyPositionOfSymbol.BeforeAmount;
            NegativeNumberFormat = CurrencyNegativeNumberFormat.PlaceBeforeAmount;
            DecimalSymbol = ".";
            DisplayLeadingZeros = false;
            NumberOfDigitsAfterDecimal = 2;
            DigitGroupingSymbol = ",";
            NumberOfDigitsInGroup = 3;
        }

        /// <summary>
        /// Two formats with the same code and name count as equal even if their symbols or
        /// separators were later changed. Null, or any object that isn't an ICurrencyFormat, gives
        /// false.
        /// </summary>
        public bool Equals(IDomainObject other)
        {
            return (other is ICurrencyFormat && ((ICurrencyFormat) other).CurrencyCode == CurrencyCode &&
                    ((ICurrencyFormat) other).CurrencyName == CurrencyName);
        }

        public event PropertyChangedEventHandler ObjectPropertyChanged;
        public string CurrencyCode { get; set; }
        public string CurrencyName { get; set; }
        public string CurrencySymbol { get; set; }
        public CurrencyPositionOfSymbol PositionOfCurrencySymbol { get; set; }
        public CurrencyNegativeNumberFormat NegativeNumberFormat { get; set; }
        public string DecimalSymbol { get; set; }
        public bool DisplayLeadingZeros { get; set; }
        public int NumberOfDigitsAfterDecimal { get; set; }
        public string DigitGroupingSymbol { get; set; }
        public int? NumberOfDigitsInGroup { get; set; }
    }
}
