// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ILocationSummary
    {
        int Id { get; }
        string LocationId { get; }
        string LocationName { get; }
        bool IsActive { get; }
    }
}
