// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// What a schedule does when it is due.
    /// </summary>
    public interface IAction : IBusinessObject
    {
    }
}
