// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface IFinancialLineBase : IBusinessObject
    {
        ITaxTransaction TaxTransaction { get; }
    }
}
