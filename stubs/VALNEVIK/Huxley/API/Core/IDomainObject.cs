// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// An object of the business domain; one that is not an aggregate root belongs to one.
    /// </summary>
    public interface IDomainObject
    {
    }
}
