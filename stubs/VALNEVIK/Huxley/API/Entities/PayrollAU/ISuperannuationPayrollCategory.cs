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
    public interface ISuperannuationPayrollCategory : IPayrollCategory
    {
        bool PrintOnPayAdvice { get; set; }
        decimal CalculationBasisPercentage { get; set; }
        decimal CalculationBasisAmount { get; set; }
        SuperannuationCalculationBasisPeriod CalculationBasisPeriod { get; set; }
        decimal LimitPercentage { get; set; }
        decimal LimitAmount { get; set; }
        SuperLimitBasisPeriod LimitBasisPeriod { get; set; }
        decimal Threshold { get; set; }
        decimal Exclusion { get; set; }

        SuperannuationCalculationBasis CalculationBasis { get; set; }
        PayrollCategoryLimit LimitType { get; set; }
        ISuperannuationCalculationBasisPayrollCategoryRef CalculationBasisPayrollCategory { get; set; }
        ISuperannuationLimitPayrollCategoryRef LimitPayrollCategory { get; set; }
        IList<ISuperannuationExemptPayrollCategoryRef> ExemptPayrollCategories { get; }
    }
}
