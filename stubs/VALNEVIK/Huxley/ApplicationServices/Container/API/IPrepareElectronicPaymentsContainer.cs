// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPrepareElectronicPaymentsContainer : IObjectContainer
    {
        ICashPaymentEvent CashPayment { get; set; }
        string FileExtension { get; set; }
        bool IsReversalMode { get; set; }
        bool SaveBankFile { get; set; }
        IEnumerable<IPrepareElectronicPaymentSummary> PrepareElectronicPaymentSummaries { get; set; }
    }
}
