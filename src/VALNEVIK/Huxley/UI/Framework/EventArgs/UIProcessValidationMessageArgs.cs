using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.EventArgs
{
    /// <summary>
    /// Validation messages raised while a container is processed. The screen shows them and sets
    /// <see cref="Proceed"/> to go on with the save; left false, the save is stopped.
    /// </summary>
    public class UIProcessValidationMessageArgs : System.EventArgs
    {
        public UIProcessValidationMessageArgs(IEnumerable<IUIValidationResult> validationMessages)
        {
            ValidationMessages = validationMessages?.ToList() ?? new List<IUIValidationResult>();
        }

        public IList<IUIValidationResult> ValidationMessages { get; }

        public bool Proceed { get; set; }
    }
}
