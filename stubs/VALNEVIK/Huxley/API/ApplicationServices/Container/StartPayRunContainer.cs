// Business-layer stand-in.
using VALNEVIK.Huxley.API.DTO;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public class StartPayRunContainer
    {
        public IPayRunParameters PayRunParameters { get; set; }
    }
}
