// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IPriceLevel : IAggregateRoot
    {
        string Name { get; set; }
        int Index { get; }

        bool IsSystem { get; }
    }
}
