// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface IPurchaseOrderLineBase : IBusinessObject
    {
        string Description { get; set; }
        int LineNumber { get; set; }
    }
}
