using System;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Framework.BusinessRules
{
    /// <summary>
    /// A validation result for one property of a wrapper: either raised by the wrapper itself with a
    /// UI code, or a business-layer result reported against the wrapper property it maps to.
    /// </summary>
    public class UIValidationResult : IUIValidationResult, IDisposable
    {
        public UIValidationResult(IUIValidatable uiObject, string propertyName, IValidationResult businessResult)
        {
            UIObject = uiObject;
            PropertyName = propertyName;
            if (businessResult != null)
            {
                Severity = businessResult.Severity;
                PrimaryCode = businessResult.PrimaryCode;
                SecondaryCode = businessResult.SecondaryCode;
            }
        }

        /// <summary>
        /// A passing result for the property: no code.
        /// </summary>
        public UIValidationResult(IUIValidatable uiObject, string propertyName)
        {
            UIObject = uiObject;
            PropertyName = propertyName;
        }

        /// <summary>
        /// A result for the property with a severity and no code.
        /// </summary>
        public UIValidationResult(IUIValidatable uiObject, string propertyName, Severity severity)
        {
            UIObject = uiObject;
            PropertyName = propertyName;
            Severity = severity;
        }

        public UIValidationResult(IUIValidatable uiObject, string propertyName, Severity severity, UIValidationCode code, object[] messageTokens = null, UIViewType viewType = default(UIViewType))
        {
            UIObject = uiObject;
            PropertyName = propertyName;
            Severity = severity;
            Code = code;
            PrimaryCode = (int)code;
        }

        /// <summary>
        /// A result the wrapper raises itself with a business-layer code.
        /// </summary>
        public UIValidationResult(IUIValidatable uiObject, string propertyName, Severity severity, Huxley.API.ValidationCodes code, object[] parameters = null, UIViewType viewType = default(UIViewType))
        {
            UIObject = uiObject;
            PropertyName = propertyName;
            Severity = severity;
            PrimaryCode = (int)code;
        }

        /// <summary>
        /// An error the wrapper raises itself.
        /// </summary>
        public UIValidationResult(IUIValidatable uiObject, string propertyName, UIValidationCode code)
            : this(uiObject, propertyName, Severity.Error, code)
        {
        }

        /// <summary>
        /// Carries a result of a wrapped wrapper over to a property of the wrapper holding it.
        /// </summary>
        public UIValidationResult(IUIValidatable uiObject, string propertyName, IUIValidationResult innerResult)
        {
            UIObject = uiObject;
            PropertyName = propertyName;
            if (innerResult != null)
            {
                Severity = innerResult.Severity;
                PrimaryCode = innerResult.PrimaryCode;
                SecondaryCode = innerResult.SecondaryCode;
                var inner = innerResult as UIValidationResult;
                if (inner != null)
                {
                    Code = inner.Code;
                }
            }
        }

        public string PropertyName { get; }

        public IUIValidatable UIObject { get; private set; }

        public int PrimaryCode { get; }

        public int SecondaryCode { get; }

        public Severity Severity { get; }

        public UIValidationCode Code { get; }

        /// <summary>
        /// Drops the reference to the wrapper. The wrapper itself may still be in use elsewhere, so
        /// it is not cleaned up here.
        /// </summary>
        public void Dispose()
        {
            UIObject = null;
        }
    }
}
