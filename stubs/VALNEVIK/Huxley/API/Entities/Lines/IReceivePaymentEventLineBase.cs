// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface IReceivePaymentEventLineBase : IBusinessObject
    {
        int? AccountId { get; set; }
        IMutableAmount Amount { get; set; }
        decimal? AmountForeign { get; set; }
        decimal? GainLossAmount { get; set; }
        string Description { get; set; }
    }
}
