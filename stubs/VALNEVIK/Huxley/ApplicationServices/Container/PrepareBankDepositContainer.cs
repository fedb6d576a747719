// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PrepareBankDepositContainer : IPrepareBankDepositContainer
    {
        public ICashReceiptEvent CashReceiptEvent { get; set; }
        public IEnumerable<IPrepareBankDepositSummary> PrepareBankDepositSummaries { get; set; }
    }
}
