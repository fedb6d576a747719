// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICurrencyFormat : IDomainObject
    {
        string CurrencyCode { get; set; }
        string CurrencyName { get; set; }
        string CurrencySymbol { get; set; }
        CurrencyNegativeNumberFormat NegativeNumberFormat { get; set; }
        CurrencyPositionOfSymbol PositionOfCurrencySymbol { get; set; }
        string DecimalSymbol { get; set; }
        string DigitGroupingSymbol { get; set; }
        int? NumberOfDigitsInGroup { get; set; }
        bool DisplayLeadingZeros { get; set; }
    }
}
