// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public class InTrayContainer : IInTrayContainer
    {
        public List<IDocument> Documents { get; set; } = new List<IDocument>();
    }
}
