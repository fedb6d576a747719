// Business-layer stand-in.
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.MSuper
{
    /// <summary>
    /// Asks the clearing house why a batch was refused; the reasons come back in ValidationErrors.
    /// </summary>
    public interface IGetBatchValidationContainer
    {
        string BatchPaymentId { get; set; }
        IList<string> ValidationErrors { get; set; }
    }
}
