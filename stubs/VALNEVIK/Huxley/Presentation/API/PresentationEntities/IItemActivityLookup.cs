// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.TimeBilling;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IItemActivityLookup : ILookupKey
    {
        string Identifier { get; }

        string Name { get; }

        bool IsActive { get; }

        double? OnHand { get; }

        TimeBillingSaleType TimeBillingType { get; }
    }
}
