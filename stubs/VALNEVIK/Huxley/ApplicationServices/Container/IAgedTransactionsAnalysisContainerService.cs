// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IAgedTransactionsAnalysisContainerService : IObjectContainerBusinessService<IAgedTransactionsAnalysisContainer>
    {
        ICompositeObject<IAgedTransactionsAnalysisContainer> GetCardAgedTransactionsAnalysis(IEnumerable<IObjectSetVersion> objectSetVersions, int cardId, CardType cardType, DateTime today, bool isUseTransactionTerms);
    }
}
