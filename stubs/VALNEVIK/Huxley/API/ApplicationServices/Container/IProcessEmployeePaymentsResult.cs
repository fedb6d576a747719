// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface IProcessEmployeePaymentsResult
    {
        IEnumerable<IPayRunSummaryProjection> PayRunSummary { get; }
        IEnumerable<IValidationResult> ValidationResults { get; }
    }
}
