using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Names the object whose property changed and the property.
    /// </summary>
    public class UIPropertyChangedEventArgs : EventArgs
    {
        public UIPropertyChangedEventArgs(object changedObject, string propertyName)
            : this(changedObject, propertyName, false)
        {
        }

        /// <param name="isSecondaryValidation">True when the notice comes from a secondary validation mapping.</param>
        public UIPropertyChangedEventArgs(object changedObject, string propertyName, bool isSecondaryValidation)
        {
            ChangedObject = changedObject;
            PropertyName = propertyName;
            IsSecondaryValidation = isSecondaryValidation;
        }

        public object ChangedObject { get; }

        public string PropertyName { get; }

        public bool IsSecondaryValidation { get; }
    }
}
