// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPrepareBankDepositContainer : IObjectContainer
    {
        ICashReceiptEvent CashReceiptEvent { get; set; }
        IEnumerable<IPrepareBankDepositSummary> PrepareBankDepositSummaries { get; }
    }
}
