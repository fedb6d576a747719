/*
 * Typed list of UIImportAssistSaleSummary wrappers; the constructor that takes a sequence hands
 * the sale summary entities to the UIObjectList base.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities.MPS.ImportAssist;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.MPS.ImportAssist
{
    public class UIImportAssistSaleSummaryList : UIObjectList<UIImportAssistSaleSummary, IImportAssistSaleSummary>
    {
        public UIImportAssistSaleSummaryList()
        {
        }

        public UIImportAssistSaleSummaryList(IEnumerable<IImportAssistSaleSummary> importAssistSaleSummaryList) : base(importAssistSaleSummaryList)
        {
        }
    }
}
