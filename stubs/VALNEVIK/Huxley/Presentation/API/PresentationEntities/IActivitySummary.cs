// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.TimeBilling;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IActivitySummary : IEntity
    {
        string Identifier { get; }

        string Name { get; }

        ActivityUnit UnitType { get; }

        bool Chargeable { get; }

        bool IsInactive { get; }
    }
}
