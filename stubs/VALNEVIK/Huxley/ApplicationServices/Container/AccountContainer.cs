// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class AccountContainer : IAccountContainer
    {
        public IAccountBalance AccountBalance { get; set; }
        public IAccount Account { get; set; }
        public IEnumerable<IBankRegisterSummary> BankRegisterSummaries { get; set; }
    }
}
