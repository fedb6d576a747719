// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IJobSummary : IEntity
    {
        string Name { get; }

        string Identifier { get; }

        int Joblevel { get; }

        bool IsActive { get; }

        decimal CurrentBalanceIncome { get; }

        decimal CurrentBalanceCosts { get; }

        decimal CurrentBalanceExpenses { get; }

        decimal NetProfitLoss { get; }

        bool IsJobHeader { get; }

        int? ParentJobId { get; }
    }
}
