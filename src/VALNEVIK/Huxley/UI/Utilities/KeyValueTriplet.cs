namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// A key with a value and a description, e.g. an enum value, its number and its text.
    /// </summary>
    public class KeyValueTriplet<TKey, TValue, TDescription>
    {
        public KeyValueTriplet(TKey key, TValue value, TDescription description)
        {
            Key = key;
            Value = value;
            Description = description;
        }
        
        public TKey Key { get; }
        
        public TValue Value { get; }
        
        public TDescription Description { get; }
    }
}
