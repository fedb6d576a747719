// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// A saved template to copy and the schedule the copy is made on.
    /// </summary>
    public interface ICreateCopyContainer : IObjectContainer
    {
        IAggregateRoot Template { get; set; }
        
        IBusinessObject Schedule { get; set; }
    }
}
