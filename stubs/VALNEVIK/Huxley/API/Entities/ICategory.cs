// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICategory : IAggregateRoot
    {
        string Description { get; set; }
        string Identifier { get; set; }
        bool IsActive { get; set; }
        string Name { get; set; }
    }
}
