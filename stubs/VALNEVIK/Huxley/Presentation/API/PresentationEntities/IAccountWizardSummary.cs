// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// An account of the accounts list the new company file assistant shows.
    /// </summary>
    public interface IAccountWizardSummary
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

        decimal CurrentYearOpeningBalance { get; }
    }
}
