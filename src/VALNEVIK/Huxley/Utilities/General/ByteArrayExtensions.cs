namespace VALNEVIK.Huxley.Utilities.General
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Reads a change counter (a row version, most significant byte first) as a number. Null
        /// or empty gives 0; only the last eight bytes count.
        /// </summary>
        public static ulong ToUlong(this byte[] bytes)
        {
            ulong value = 0;
            if (bytes == null)
            {
                return value;
            }

            foreach (var b in bytes)
            {
                value = (value << 8) | b;
            }

            return value;
        }
    }
}
