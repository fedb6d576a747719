// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.Lines;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface IPayBillEventService : IServiceBase
    {
        IPayBillToPurchaseEventLine GetNewEventLine();
    }
}
