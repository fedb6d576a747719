/*
 * Declares read-only credit terms data for a sale: the terms, event id, total amount, sale date
 * and customer name.
 */
using System;
using VALNEVIK.Huxley.UI.Model.Facades.CreditTerms;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUICreditTerms
    {
        UITerm CreditTerms { get; }

        string EventId { get; }

        decimal TotalAmount { get; }

        DateTime SaleDate { get; }

        string CustomerName { get; }
    }
}
