// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PrepareElectronicPaymentsContainer : IPrepareElectronicPaymentsContainer
    {
        public ICashPaymentEvent CashPayment { get; set; }
        public string FileExtension { get; set; }
        public bool IsReversalMode { get; set; }
        public bool SaveBankFile { get; set; }
        public IEnumerable<IPrepareElectronicPaymentSummary> PrepareElectronicPaymentSummaries { get; set; }
    }
}
