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
    public interface IEmployeeSuperFundSummary : IEntity
    {
        string EmployeeName { get; set; }
        string CardId { get; set; }
        string TFN { get; set; }
        string ABN { get; set; }
        string SuperFundName { get; set; }
        string SuperFundNum { get; set; }
        string SuperFundContactPhone { get; set; }
        string SuperFundWWW { get; set; }

        string CompanyName { get; }
        int? SuperFundId { get; }
    }
}
