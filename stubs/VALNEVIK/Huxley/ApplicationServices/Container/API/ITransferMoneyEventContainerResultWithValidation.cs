// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface ITransferMoneyEventContainerResultWithValidation : ITransferMoneyEventContainerResult
    {
        IEnumerable<IValidationResult> ValidationResults { get; }
    }
}
