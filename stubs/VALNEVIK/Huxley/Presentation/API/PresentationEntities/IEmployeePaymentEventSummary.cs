// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.ApplicationServices.Container;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IEmployeePaymentEventSummary : IEntity
    {
        int CardId { get; set; }
        string ChequeNumber { get; set; }
        string Payee { get; set; }
        DateTime DateOccurred { get; set; }
        Decimal Amount { get; set; }
        Guid Uid { get; set; }
        string EmailAddress { get; set; }
    }
}
