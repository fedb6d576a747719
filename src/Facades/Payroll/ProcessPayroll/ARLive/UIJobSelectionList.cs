/*
 * Typed list of UIJobSelection rows over IJobLookup items, created either with no arguments or
 * from a sequence of job lookups handed to the base list.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIJobSelectionList : UIObjectList<UIJobSelection, IJobLookup>
    {
        public UIJobSelectionList()
        {
            
        }

        public UIJobSelectionList(IEnumerable<IJobLookup> jobList) : base(jobList)
        {
        }
    }
}
