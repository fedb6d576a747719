// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IAccountBudget : IAggregateRoot
    {
        int AccountId { get; }
        decimal Amount { get; set; }
        int Year { get; }
        int Month { get; }
    }
}
