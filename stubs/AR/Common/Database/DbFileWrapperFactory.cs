// Business-layer stand-in.
namespace AR.Common.Database
{
    /// <summary>
    /// Gives the wrapper for the company files in a folder. The stand-in keeps every company file in its own format, whatever database engine is allowed.
    /// </summary>
    public static class DbFileWrapperFactory
    {
        public static IDbFileWrapper CreateDbFileWrapper(bool sqlExpressAllowed, string folder)
        {
            return new StandInDbFileWrapper();
        }
        
        private class StandInDbFileWrapper : IDbFileWrapper
        {
            public string GetFileExtension()
            {
                return ".myox";
            }
        }
    }
}
