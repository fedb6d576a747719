// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IAccountContainer : IObjectContainer
    {
        IAccountBalance AccountBalance { get; }
        IAccount Account { get; set; }
        IEnumerable<IBankRegisterSummary> BankRegisterSummaries { get; }
    }
}
