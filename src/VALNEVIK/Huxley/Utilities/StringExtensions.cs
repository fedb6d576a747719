namespace VALNEVIK.Huxley.Utilities
{
    public static class StringExtensions
    {
        /// <summary>
        /// The text on one line: each line break (CR LF, CR or LF) becomes one space.
        /// </summary>
        public static string ReplaceCRLFWithSpace(this string value)
        {
            return value?.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
        }
    }
}
