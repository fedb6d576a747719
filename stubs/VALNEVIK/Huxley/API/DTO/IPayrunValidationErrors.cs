// Business-layer stand-in.
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.DTO
{
    public interface IPayrunValidationErrors
    {
        List<IPayrunValidationError> Errors { get; set; }
    }
}
