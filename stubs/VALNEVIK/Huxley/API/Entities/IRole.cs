// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A user role: a system role or one the company made, with its entitlements.
    /// </summary>
    public interface IRole : IAggregateRoot
    {
        string Name { get; set; }
        
        string Description { get; }
        
        bool IsSystem { get; }
        
        SystemRoleId? SystemRoleId { get; }
    }
}
