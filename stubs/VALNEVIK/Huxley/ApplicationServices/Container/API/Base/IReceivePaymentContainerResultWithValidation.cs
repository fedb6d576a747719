// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API.Base
{
    public interface IReceivePaymentContainerResultWithValidation
    {
        IEnumerable<int> ListOfSaleEventToPrint { get; }

        IEnumerable<IValidationResult> ValidationResults { get; }

        int? SavedReceivePaymentId { get; }

        string SavedReceivePaymentEventId { get; }
    }
}
