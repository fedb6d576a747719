// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class AccountContainer : IAccountContainer
    {
        public IAccountBalance AccountBalance { get; set; }
    }
}
