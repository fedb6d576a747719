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
            var codes = Data.List<ITaxCode>(SetType.TaxCodeSet).ToList();
            return new TaxCodeListContainer
            {
                TaxCodes = codes.OrderBy(t => t.Code).Select(t =>
                {
                    var row = Record.Project<ITaxCodeSummary>(t);
                    // A consolidated code's rate is the sum of its codes' rates.
                    if (t.CodeType == TaxCodeType.Consolidated)
                    {
                        Record.Set(row, nameof(ITaxCodeSummary.Rate), codes.Where(c => t.Children?.Contains(c.Id) == true).Sum(c => c.Rate));
                    }
                    return row;
                }).ToList(),
            };
        }
    }
}
