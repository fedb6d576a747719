/*
 * Extends the plain container context for ISingleTouchPayrollContainer with two readiness checks
 * that return validation results: one unfiltered and one narrowed by a readiness-check filter.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface ISingleTouchPayrollReadinessCheckContext : IUIContainerContext<ISingleTouchPayrollContainer>
    {
        IEnumerable<IValidationResult> DoReadinessCheck();
        IEnumerable<IValidationResult> DoFilteredReadinessCheck(ISingleTouchPayrollReadinessCheckFilter filter);
    }
}
