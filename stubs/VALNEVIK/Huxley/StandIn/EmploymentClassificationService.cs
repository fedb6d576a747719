// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored employment classifications, by id and as the classification list shows them.
    /// </summary>
    public class EmploymentClassificationService : StandInService, IIntEmploymentClassificationService, IEmploymentClassificationListContainerService
    {
        public EmploymentClassificationService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IEmploymentClassification GetItemById(int id) => Data.Get<IEmploymentClassification>(SetType.EmploymentClassificationItem, id);

        public ICompositeObject<IEmploymentClassificationListContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = Record.Create<IEmploymentClassificationListContainer>(new Dictionary<string, object>
            {
                { nameof(IEmploymentClassificationListContainer.EmploymentClassifications), new List<IEmploymentClassification>(Data.List<IEmploymentClassification>(SetType.EmploymentClassificationItem)) },
            });
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
