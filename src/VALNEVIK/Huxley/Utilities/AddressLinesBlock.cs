namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// An address written as one block of text, taken apart into its fields.
    /// </summary>
    public class AddressLinesBlock
    {
        public string Line1 { get; set; }

        public string Line2 { get; set; }

        public string Suburb { get; set; }

        public string State { get; set; }

        public string Postcode { get; set; }

        public string Country { get; set; }
    }
}
