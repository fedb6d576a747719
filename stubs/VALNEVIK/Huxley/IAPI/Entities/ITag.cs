// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
namespace VALNEVIK.Huxley.IAPI.Entities
{
    public interface ITag : IBusinessObject
    {
        string Name { get; }
        bool IsSystem { get; }
        string Label { get; set; }
    }
}
