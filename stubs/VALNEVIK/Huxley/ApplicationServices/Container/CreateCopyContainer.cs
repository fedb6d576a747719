// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class CreateCopyContainer : ICreateCopyContainer
    {
        public IAggregateRoot Template { get; set; }
        
        public IBusinessObject Schedule { get; set; }
    }
}
