// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// Saves a container the caller has filled.
    /// </summary>
    public interface IObjectContainerProcessService<TContainerType> : IObjectContainerService<TContainerType> where TContainerType : class, IObjectContainer
    {
        /// <summary>
        /// Validates and saves; false when validation stopped the save, with the results in
        /// warnings.
        /// </summary>
        bool ProcessContainer(TContainerType container, out IEnumerable<IValidationResult> warnings);

        /// <summary>
        /// Saves without handing back validation results.
        /// </summary>
        void ProcessContainer(TContainerType container);
    }
}
