/*
 * Adds to the IPayEmployeeContainer business context a reversal loader by id and two calls that
 * take an auth token: a pay-run status lookup by id and a send of all pay events.
 */
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IPayEmployeeContext : IUIContainerBusinessContext<IPayEmployeeContainer>
    {
        IPayEmployeeContainer GetReversalContainerObject(int id);

        StpPayRunStatus GetStpPayRunStatus(int id, string authToken);
        ISendAllPayEventsContainerResult SendAllPayEvents(string authToken);
    }
}
