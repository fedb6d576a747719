// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// One supplier payment whose remittance advice can be printed or e-mailed.
    /// </summary>
    public interface IPrintAdvicesEmailSummary : IEntity
    {
        Guid Uid { get; set; }
        string ChequeNumber { get; set; }
        DateTime DateOccurred { get; set; }
        string Payee { get; set; }
        decimal Amount { get; set; }
        bool ChequeAlreadyPrinted { get; set; }
        int CardId { get; set; }
        decimal? AmountForeign { get; set; }
        string ForeignCurrencyCode { get; set; }
        string EmailAddress { get; set; }
        string EmailAddress1 { get; set; }
        string EmailAddress2 { get; set; }
        string EmailAddress3 { get; set; }
        string EmailAddress4 { get; set; }
        string EmailAddress5 { get; set; }
        string RemittanceStatusEmail { get; set; }
    }
}
