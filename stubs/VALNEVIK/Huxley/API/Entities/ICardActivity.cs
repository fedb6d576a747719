// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICardActivity : IAggregateRoot
    {
        IMutableAmount Period1 { get; }
        IMutableAmount Period10 { get; }
        IMutableAmount Period11 { get; }
        IMutableAmount Period12 { get; }
        IMutableAmount Period2 { get; }
        IMutableAmount Period3 { get; }
        IMutableAmount Period4 { get; }
        IMutableAmount Period5 { get; }
        IMutableAmount Period6 { get; }
        IMutableAmount Period7 { get; }
        IMutableAmount Period8 { get; }
        IMutableAmount Period9 { get; }
        short YearIndex { get; set; }
    }
}
