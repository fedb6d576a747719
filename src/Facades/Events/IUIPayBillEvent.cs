/*
 * Wraps a pay bill business object for the UI, with its date, lines, finance charge and foreign
 * currency details.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public interface IUIPayBillEvent
    {
        IPayBillEvent BusinessObject { get; }
        bool IsNew { get; }
        DateTime DateOccurred {get;set;}
        bool IsForeignPayment {get;}
        int? ForeignCurrencyId {get;set;}
        string ForeignCurrencyCode {get;set;}
        /// <summary>
        /// Nullable like ForeignCurrencyId, so a missing rate can be told apart from a zero rate.
        /// </summary>
        decimal? CurrencyExchangeRate { get; set; }
        IList<IUIPayBillEventLine> Lines { get; }
        decimal FinanceChargeForeign {get;set;}
    }
}
