// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.ApplicationServices.Container;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface ISuperannuationFund : IAggregateRoot
    {
        string SuperProductName { get; set; }
        string SuperProductAbn { get; set; }
        string BankNumber { get; set; }
        string AccountNumber { get; set; }
        string ElectronicServiceAddress { get; set; }
        bool IsPaySuperFund { get; set; }
        string SuperFundIdentifier { get; set; }
        string FundAddress { get; set; }
        string Description { get; set; }
        string EmployerMembershipNumber { get; set; }
        string ContactPhoneNumber { get; set; }
        string Website { get; set; }
        string SuperProductId { get; set; }

        int FundType { get; set; }
    }
}
