// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class BalancesAccountContainer : IBalancesAccountContainer
    {
        public IEnumerable<IAccountBalance> AccountBalances { get; set; }
    }
}
