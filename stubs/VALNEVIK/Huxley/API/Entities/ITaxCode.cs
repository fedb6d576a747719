// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ITaxCode : IAggregateRoot
    {
        string CalculationMethod { get; }
        IList<int> Children { get; }
        string Code { get; set; }
        TaxCodeType CodeType { get; set; }
        int? CollectedAccountId { get; set; }
        string Description { get; set; }
        bool IncludeInGstReturn { get; set; }
        bool IsSystem { get; }
        int? LinkedCardId { get; set; }
        int? PaidAccountId { get; set; }
        double Rate { get; set; }
        decimal Threshold { get; set; }
        IEnumerable<ITaxCode> ChildrenCalculationCollection { get; }
    }
}
