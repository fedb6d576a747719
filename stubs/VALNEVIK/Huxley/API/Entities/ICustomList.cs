// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICustomList : IAggregateRoot
    {
        int ListIndex { get; }
        string Name { get; set; }
        CustomListType Type { get; }
    }
}
