// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IAccountBalance : IAggregateRoot
    {
        int AccountId { get; }
        IAmount CurrentBalance { get; }
        decimal? CurrentBalanceForeign { get; }
    }
}
