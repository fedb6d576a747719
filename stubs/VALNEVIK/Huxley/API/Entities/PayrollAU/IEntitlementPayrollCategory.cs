// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEntitlementPayrollCategory : IPayrollCategory
    {
        decimal CalculationBasisHours { get; set; }
        bool PrintOnPayAdvice { get; set; }
        bool EndYearCarryOverEntitlement { get; set; }
        IList<int> LinkedWagesCategoryIds { get; }
        decimal CalculationBasisPercentage { get; set; }
        PayrollLimitBasisPeriod CalculationBasisPeriod { get; set; }

        IEntitlementCalculationBasisPayrollCategoryRef CalculationBasisPayrollCategory { get; set; }
        IList<IEntitlementExemptPayrollCategoryRef> ExemptPayrollCategories { get; }
        EntitlementCalculationBasis CalculationBasis { get; set; }
    }
}
