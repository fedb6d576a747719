// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    public interface IBusinessObject : IEntity, IDomainObject
    {
        /// <summary>
        /// True until the object is first saved.
        /// </summary>
        bool IsNew { get; }
    }
}
