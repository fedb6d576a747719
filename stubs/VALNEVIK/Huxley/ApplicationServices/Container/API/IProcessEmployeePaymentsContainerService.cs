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
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IProcessEmployeePaymentsContainerService : IServiceBase
    {
        ISendAllPayEventsContainerResult ProcessSendAllPayEvents(SendAllPayEventsContainer container);

        /// <summary>
        /// Records the pays of a pay run and sums them up by payment method.
        /// </summary>
        VALNEVIK.Huxley.API.ApplicationServices.Container.IProcessEmployeePaymentsResult ProcessEmployeePayments(VALNEVIK.Huxley.API.ApplicationServices.Container.ProcessEmployeePaymentsContainer container);

        /// <summary>
        /// Checks a pay run's data for single touch payroll reporting.
        /// </summary>
        VALNEVIK.Huxley.API.DTO.ISingleTouchPayrollDataValidationResult ProcessPayRunDataValidation(VALNEVIK.Huxley.API.ApplicationServices.Container.ProcessEmployeePaymentsContainer container);
    }
}
