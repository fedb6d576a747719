/*
 * Pairs the employment classification list container with its service through the generic UI
 * container base. It has no extra members beyond the constructor.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class EmploymentClassificationListContext : UIContextContainer<IEmploymentClassificationListContainer, IEmploymentClassificationListContainerService>

    {
        public EmploymentClassificationListContext(IUICompanyFile cf) : base(cf)
        {}
    }
}
