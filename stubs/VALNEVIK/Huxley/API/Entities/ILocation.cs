// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ILocation : IAggregateRoot
    {
        IAddress Address { get; }
        bool CanSell { get; set; }
        string Identifier { get; set; }
        bool IsPrimary { get; set; }
        bool IsVisible { get; set; }
        string Name { get; set; }
        string Notes { get; set; }
    }
}
