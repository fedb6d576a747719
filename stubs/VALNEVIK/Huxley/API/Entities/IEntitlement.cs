// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IEntitlement : IAggregateRoot
    {
        bool IsReadOnly { get; }
        SystemEntitlementId SystemEntitlement { get; }
    }
}
