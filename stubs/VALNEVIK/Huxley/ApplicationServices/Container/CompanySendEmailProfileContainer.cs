// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class CompanySendEmailProfileContainer : ICompanySendEmailProfileContainer
    {
        public ICompanySendEmailProfile CompanySendEmailProfile { get; set; }
    }
}
