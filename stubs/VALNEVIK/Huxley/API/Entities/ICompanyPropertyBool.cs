// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A named yes/no property stored in the company file.
    /// </summary>
    public interface ICompanyPropertyBool : IEntity
    {
        string Name { get; set; }
        bool Value { get; set; }
    }
}
