using System;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// What company file names and paths look like.
    /// </summary>
    public static class CompanyFileConstants
    {
        /// <summary>
        /// True for the address of a company file kept online (a web address).
        /// </summary>
        public static bool IsCloudFile(string path)
        {
            return !string.IsNullOrEmpty(path)
                && (path.StartsWith("https://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("http://", StringComparison.OrdinalIgnoreCase));
        }
    }
}
