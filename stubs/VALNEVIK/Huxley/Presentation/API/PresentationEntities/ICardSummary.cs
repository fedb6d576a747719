// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICardSummary
    {
        int Id { get; }
        string CardID { get; }
        string CardName { get; }
        CardType Type { get; }
        bool IsInactive { get; }
        string Phone { get; }
        decimal? CurrentBalance { get; }
        decimal? Overdue { get; }
        string CurrencyCode { get; }
        bool IsCreditOnHold { get; }
        string BuyingAbn { get; }
        string SellingAbn { get; }
        string BuyingTaxIdNumber { get; }
        string SellingTaxIdNumber { get; }
        string CustomField1 { get; }
        string CustomField2 { get; }
        string CustomField3 { get; }
        int? CustomList1 { get; }
        int? CustomList2 { get; }
        int? CustomList3 { get; }
        IList<string> Tags { get; }
        DateTime? DateOfBirth { get; }
        DateTime? TerminationDate { get; }
        DateTime? HistoryAssociatedSince { get; }
        DateTime? LastContactedDate { get; }
        DateTime? NextContactDate { get; }
        DateTime? LastPaymentDate { get; }
        DateTime? LastTransactionDate { get; }
    }
}
