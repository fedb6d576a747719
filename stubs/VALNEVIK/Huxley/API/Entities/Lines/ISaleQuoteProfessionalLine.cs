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
    public interface ISaleQuoteProfessionalLine : ISaleQuoteFinancialLine
    {
        DateTime? Date { get; set; }
    }
}
