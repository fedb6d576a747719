// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class JobListContainer : IJobListContainer
    {
        public IEnumerable<IJob> Jobs { get; set; }
    }
}
