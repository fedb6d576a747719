// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface ITaxService : IServiceBase
    {
        /// <summary>
        /// Works out the tax of a code on an amount at a date.
        /// </summary>
        ITaxTransaction CreateTaxTransaction(ITaxCode taxCode, DateTime date, decimal amount, bool isTaxExclusive,
            bool isInvoiceReportingBasis = true, ForeignCurrencyDetails foreignCurrencyDetails = null);
    }
}
