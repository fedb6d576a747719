// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface ISaleEventService : IServiceBase
    {
        ISaleEventFreightLine GetNewFreightLine();
        IInvoicePaymentSchedule GetNewPaymentSchedule();
        ISaleEventTimeBillingLine GetNewTimeBillingLine();
        ISaleEvent SetTaxBasePrice(ISaleEvent saleEvent, int lineIndex, ITaxCode taxCode, decimal taxBasePrice);
        ISaleEventItemLine GetNewItemLine();
    }
}
