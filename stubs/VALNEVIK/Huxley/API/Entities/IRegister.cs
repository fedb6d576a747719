// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// One period's figures of a register: what was posted and what was adjusted by hand.
    /// </summary>
    public interface IRegister
    {
        IMutableAmount Activity { get; }
        IMutableAmount Adjustment { get; }
    }
}
