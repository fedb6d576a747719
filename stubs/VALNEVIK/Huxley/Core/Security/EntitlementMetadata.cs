// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.Core.Security
{
    /// <summary>
    /// What is known about an entitlement: whether it may be read-only, its groups and the products it applies to.
    /// </summary>
    public class EntitlementMetadata
    {
        public bool AllowReadonly { get; set; }
        
        public EntitlementGroup[] EntitlementGroups { get; set; }
        
        public Tuple<ProductCode, ComplianceRegion>[] Products { get; set; }
    }
}
