// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICard : IAggregateRoot
    {
        IDictionary<int, IAddress> Addresses { get; }
        int? AssignedCurrencyId { get; set; }
        string CompanyName { get; set; }
        IList<ICardCustomFieldValue> CustomFieldValues { get; }
        IList<int> CustomListValues { get; }
        DateTime? HistoryAssociatedSince { get; set; }
        string Identifier { get; set; }
        bool IsDisplayLocalCurrency { get; set; }
        bool IsIndividual { get; set; }
        bool IsVisible { get; set; }
        string Name { get; set; }
        string Name2 { get; set; }
        string Notes { get; set; }
        string SupplierAbn { get; }
        IList<int> Tags { get; }
        CardType Type { get; }
        Guid? UID { get; }
    }
}
