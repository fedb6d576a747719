/*
 * Declares an activity detail context over IActivityDetailContainer whose loaders, for an existing
 * or a new container, take current and previous year indexes.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IActivityDetailContext : IUIContainerBusinessContext<IActivityDetailContainer>, IUIContainerProcessContext<IActivityDetailContainer>
    {
        IActivityDetailContainer GetContainerObject(int id, int currentYearIndex, int previousYearIndex);
        IActivityDetailContainer GetNewContainerObject(int currentYearIndex, int previousYearIndex);
    }
}
