/*
 * Extends the IPrintAdvicesEmailContainer business context with a settable flag and one loader
 * that takes both an email filter and a print filter and returns a single container for both.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IPrintAdvicesEmailContext : IUIContainerBusinessContext<IPrintAdvicesEmailContainer>
    {
        bool IsPrintAdvicesEmailContext { get; set; }
        IPrintAdvicesEmailContainer GetPrintAdvicesBothContainer(IPrintAdvicesEmailFilter printAdvicesEmailFilter, IPrintAdvicesFilter printAdvicesFilter);
    }
}
