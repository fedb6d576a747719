using System.IO;
using System.Linq;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Helpers for file names and paths.
    /// </summary>
    public static class PathUtils
    {
        /// <summary>
        /// The text with every character a file name may not hold replaced by the replacement.
        /// </summary>
        public static string ReplaceInvalidFileNameChars(string text, string replacement)
        {
            if (text == null)
            {
                return null;
            }
        
            var invalid = Path.GetInvalidFileNameChars();
            return string.Concat(text.Select(c => invalid.Contains(c) ? replacement : c.ToString()));
        }
    }
}
