using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Gives the validation results for some or all of its properties.
    /// </summary>
    public interface IUIValidatable
    {
        IEnumerable<IUIValidationResult> ValidationResults(IEnumerable<string> propertyNames, bool shouldRunInBackground = true);

        IEnumerable<IUIValidationResult> ValidationResults();
    }
}
