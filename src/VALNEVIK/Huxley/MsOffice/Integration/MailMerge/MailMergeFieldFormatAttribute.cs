using System;

namespace VALNEVIK.Huxley.MsOffice.Integration.MailMerge
{
    /// <summary>
    /// Makes a property a mail merge field: the field's name (the property's own name when none is
    /// given), the format its value is written in, whether the value is quoted as text, and the
    /// field's width.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MailMergeFieldFormatAttribute : Attribute
    {
        public MailMergeFieldFormatAttribute(int length)
            : this(null, null, true, length)
        {
        }

        public MailMergeFieldFormatAttribute(string fieldName, int length)
            : this(fieldName, null, true, length)
        {
        }

        public MailMergeFieldFormatAttribute(string fieldName, string format, bool quoteValue, int length)
        {
            FieldName = fieldName;
            Format = format;
            QuoteValue = quoteValue;
            Length = length;
        }

        public string FieldName { get; }

        public string Format { get; }

        public bool QuoteValue { get; }

        public int Length { get; }
    }
}
