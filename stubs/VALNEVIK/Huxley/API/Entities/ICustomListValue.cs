// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICustomListValue : IAggregateRoot
    {
        int CustomListId { get; set; }
        string Value { get; set; }
    }
}
