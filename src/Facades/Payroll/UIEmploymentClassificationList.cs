/*
 * Wraps a sequence of IEmploymentClassification entities as a list of UIEmploymentClassification
 * facades, with all the work done by the UIEntityList base; both constructors only forward to it.
 */
#region

using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIEmploymentClassificationList : UIEntityList<UIEmploymentClassification, IEmploymentClassification>
    {
        #region [Constructor]

        public UIEmploymentClassificationList() : base()
        {
        }

        public UIEmploymentClassificationList(IEnumerable<IEmploymentClassification> employmentClassificationList) : base(employmentClassificationList)
        {
        }

        #endregion
    }
}
