namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// A property name paired with the object it belongs to, compared by both, for grouping
    /// validation results by owner and property.
    /// </summary>
    public class PropertyOwnerKey<TName, TObject>
    {
        public PropertyOwnerKey(TName propertyName, TObject businessObject)
        {
            PropertyName = propertyName;
            BusinessObject = businessObject;
        }

        public TName PropertyName { get; }

        public TObject BusinessObject { get; }

        public override bool Equals(object obj)
        {
            var other = obj as PropertyOwnerKey<TName, TObject>;
            return other != null
                && Equals(PropertyName, other.PropertyName)
                && Equals(BusinessObject, other.BusinessObject);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = PropertyName == null ? 0 : PropertyName.GetHashCode();
                return (hash * 397) ^ (BusinessObject == null ? 0 : BusinessObject.GetHashCode());
            }
        }
    }
}
