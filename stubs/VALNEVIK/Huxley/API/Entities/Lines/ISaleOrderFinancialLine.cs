// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ISaleOrderFinancialLine : ISaleOrderLineBase, IVoucherFinancialLine, IFinancialLineBase
    {
        int? AccountId { get; set; }
        IMutableAmount Amount { get; set; }
        decimal? AmountForeign { get; set; }
        int? JobId { get; set; }
        ITaxTransaction TaxTransaction { get; set; }
    }
}
