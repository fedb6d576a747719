// Business-layer stand-in.
using System;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPrepareElectronicPaymentSummary
    {
        int Id { get; }
        int CardId { get; }
        string EventIdentifier { get; }
        DateTime Date { get; }
        string CardName { get; }
        Presentation.API.ElectronicPaymentTypes ElectronicPaymentType { get; }
        decimal Amount { get; }
        bool Checked { get; set; }
    }
}
