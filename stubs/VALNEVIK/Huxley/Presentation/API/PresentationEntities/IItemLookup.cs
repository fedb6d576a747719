// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IItemLookup : ILookupKey
    {
        string ItemNumber { get; }

        string ItemName { get; }

        string ItemDescription { get; }

        bool UseDescription { get; }

        bool IsInactive { get; }

        bool IsPurchased { get; }

        bool IsSold { get; }

        bool IsInventoried { get; }

        double OnHand { get; }

        int? IncomeAccountId { get; }

        int? CostOfSalesAccountId { get; }

        int? ExpenseAccountId { get; }

        int? AssetAccountId { get; }

        int? DefaultReceiveLocationId { get; }
    }
}
