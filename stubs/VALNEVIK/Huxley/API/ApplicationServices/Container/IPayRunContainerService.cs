// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface IPayRunContainerService : IObjectContainerService<IPayRunContainer>
    {
        IList<IPayrollTimesheetSummaryProjection> LoadTimeSheets(StartPayRunContainer startPayRunContainer);
        void AddPayrollCategories(int employeePayrollDetailId, int[] addedPayrollCategories);
        ICompositeObject<IPayRunContainer> InitiatePayRun(IEnumerable<IObjectSetVersion> objectSetVersions, StartPayRunContainer startPayRunContainer);
        ICompositeObject<IPayRunContainer> StartPayRun(IEnumerable<IObjectSetVersion> objectSetVersions, StartPayRunContainer startPayRunContainer);
        IPayRunDocument LoadPayRunDocument();
        void SavePayRunDocument(IPayRunContainer payRunContainer);
        void DeletePayRunDocument();
    }
}
