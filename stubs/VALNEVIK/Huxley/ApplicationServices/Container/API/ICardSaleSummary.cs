// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// The customer a receive payment is for, loaded with the container.
    /// </summary>
    public interface ICardSaleSummary
    {
        ICard Card { get; }
    }
}
