// Business-layer stand-in.
using System.Threading;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Row versions (ChangeCtr) as a database stamps them: eight bytes, most significant first,
    /// from one counter that only goes up, so every save gets a higher version than any before it.
    /// </summary>
    public static class RowVersion
    {
        private static long _last;

        public static byte[] Next()
        {
            var value = (ulong)Interlocked.Increment(ref _last);
            var bytes = new byte[8];
            for (var i = 7; i >= 0; i--)
            {
                bytes[i] = (byte)(value & 0xFF);
                value >>= 8;
            }
            return bytes;
        }

        /// <summary>
        /// Raises the counter to the version read back from a file, so what is saved after it is
        /// read gets a higher one.
        /// </summary>
        public static void Passed(byte[] changeCtr)
        {
            var value = (long)ToNumber(changeCtr);
            for (var last = Interlocked.Read(ref _last); last < value; last = Interlocked.Read(ref _last))
            {
                Interlocked.CompareExchange(ref _last, value, last);
            }
        }

        /// <summary>
        /// The version of a stored record's first save, as a number: records entered later have
        /// higher ones (0 for a record never stored).
        /// </summary>
        public static ulong Entered(object record)
        {
            return ToNumber(Record.Get<byte[]>(record, "EnteredCtr"));
        }

        public static ulong ToNumber(byte[] changeCtr)
        {
            ulong value = 0;
            if (changeCtr == null)
            {
                return value;
            }
            foreach (var b in changeCtr)
            {
                value = (value << 8) | b;
            }
            return value;
        }
    }
}
