// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.TimeBilling
{
    public interface IActivity : IAggregateRoot
    {
        string Identifier { get; set; }

        string Name { get; set; }

        ActivityUnit ActivityUnitType { get; set; }

        bool Chargeable { get; set; }

        decimal? Rate { get; set; }

        string Description { get; set; }

        bool UseDescriptionOnSales { get; set; }

        bool IsVisible { get; set; }

        int? SoldTaxCodeId { get; set; }

        int? IncomeAccountId { get; set; }

        string UnitDescription { get; set; }

        ActivityRateSource ActivityRateType { get; set; }
    }
}
