// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.TimeBilling;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IActivityLookup : ILookupKey
    {
        string Identifier { get; }

        string Name { get; }

        bool IsActive { get; }

        ActivityUnit IsHourly { get; }
    }
}
