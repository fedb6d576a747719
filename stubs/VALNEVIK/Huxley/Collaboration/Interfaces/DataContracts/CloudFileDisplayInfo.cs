// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts
{
    /// <summary>
    /// What a list of online company files shows for one file.
    /// </summary>
    public class CloudFileDisplayInfo
    {
        public Guid Id { get; set; }
        
        public string DisplayName { get; set; }
        
        public string CompanyName { get; set; }
        
        public string SerialNumber { get; set; }
        
        public int ProductLevel { get; set; }
        
        public DateTime? LastAccessed { get; set; }
        
        public int SchemaVersionMajor { get; set; }
        
        public int SchemaVersionMinor { get; set; }
        
        public bool IsReadOnly { get; set; }
        
        public string Version { get; set; }
    }
}
