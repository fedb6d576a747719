// Business-layer stand-in.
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
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.PayrollAU
{
    public interface IIntDeductionPayrollCategoryService : IBusinessObjectService<IDeductionPayrollCategory>
    {
        IDeductionCalculationBasisPayrollCategoryRef GetNewDeductionCalculationBasisPayrollCategoryRef();
        IDeductionLimitPayrollCategoryRef GetNewDeductionLimitPayrollCategoryRef();
        IDeductionExemptPayrollCategoryRef GetNewDeductionExemptPayrollCategoryRef();
    }
}
