// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IAccountsSummary
    {
        int Id { get; }

        string Identifier { get; }

        string AccountName { get; }

        SubAccountType SubType { get; }

        AccountType AcctType { get; }

        bool IsHeaderAccount { get; }

        string TaxCode { get; }

        bool IsLinked { get; }

        bool IsInactiveAccount { get; }

        int Level { get; }

        bool IsForeignCurrency { get; }

        decimal CurrentBalance { get; }

        DateTime? LastReconcileDate { get; }
    }
}
