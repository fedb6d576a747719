// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The selling price levels of the company file, in index order. Each needs a name; the
    /// screens check the names against each other.
    /// </summary>
    public class PriceLevelService : StandInValidatingService, IPriceLevelService, IIntPriceLevelService
    {
        public PriceLevelService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IEnumerable<IPriceLevel> GetAllItems()
        {
            return Data.List<IPriceLevel>(SetType.PriceLevelItem).OrderBy(l => l.Index).ToList();
        }

        public IPriceLevel GetItemById(int id)
        {
            return Data.Get<IPriceLevel>(SetType.PriceLevelItem, id);
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var results = new List<IValidationResult>();
            ValidationFinding.RequireText(results, entity, nameof(IPriceLevel.Name), ((IPriceLevel)entity).Name);
            return results;
        }
    }
}
