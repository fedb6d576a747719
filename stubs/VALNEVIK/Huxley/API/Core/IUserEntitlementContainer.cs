// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// The signed-in user and what the user is entitled to.
    /// </summary>
    public interface IUserEntitlementContainer
    {
        IUser User { get; }

        IEnumerable<IEntitlement> Entitlements { get; }
    }
}
