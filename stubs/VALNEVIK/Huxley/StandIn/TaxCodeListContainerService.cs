// Business-layer stand-in.
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The tax codes in code order, each as a summary row.
    /// </summary>
    public class TaxCodeListContainerService : AccountsContainerService<ITaxCodeListContainer>, ITaxCodeListContainerService
    {
        public TaxCodeListContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override ITaxCodeListContainer Load(int? id)
        {
            return new TaxCodeListContainer
            {
                TaxCodes = Data.List<ITaxCode>(SetType.TaxCodeSet).OrderBy(t => t.Code)
                    .Select(t => Record.Project<ITaxCodeSummary>(t)).ToList(),
            };
        }
    }
}
