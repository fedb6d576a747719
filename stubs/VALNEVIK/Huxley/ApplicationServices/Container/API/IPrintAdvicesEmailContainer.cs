// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// The supplier payments whose advices are to be e-mailed and those to be printed.
    /// </summary>
    public interface IPrintAdvicesEmailContainer : IObjectContainer
    {
        IList<IPrintAdvicesEmailSummary> EmailSummaries { get; set; }
    
        IList<IPrintAdvicesEmailSummary> PrintSummaries { get; set; }
    }
}
