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
    public interface IStatePayrollTax : IAggregateRoot
    {
        decimal OtherFees { get; set; }
        StateAndTerritory State { get; set; }
        string RegistrationNumber { get; set; }
        string GroupNumber { get; set; }
        decimal TaxableWagesExceedAmount { get; set; }
        decimal TaxableWagesExceptionAmount { get; set; }
        decimal DeductionReducedByAmount { get; set; }
        decimal DeductionReducedForEveryAmount { get; set; }
        decimal PayrollTaxRatePercentage { get; set; }
        decimal FringeBenefits { get; set; }
        decimal ContractorsPayments { get; set; }

        IList<IStatePayrollTaxPayrollCategoryRef> TaxablePayrollCategories { get; }
    }
}
