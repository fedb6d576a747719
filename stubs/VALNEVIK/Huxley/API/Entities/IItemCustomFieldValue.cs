// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IItemCustomFieldValue : IAggregateRoot
    {
        int Index { get; set; }
        string Value { get; set; }
    }
}
