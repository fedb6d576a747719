// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The selling price levels of the company file, in index order. Their names break no
    /// business rule; the screens check them against each other.
    /// </summary>
    public class PriceLevelService : StandInService, IPriceLevelService, IIntPriceLevelService, IValidator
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

        public IEnumerable<IValidationResult> Validate(object entity)
        {
            return Enumerable.Empty<IValidationResult>();
        }

        public IEnumerable<IValidationResult> Validate(object entity, IEnumerable<string> propertyNames)
        {
            return Enumerable.Empty<IValidationResult>();
        }

        public IEnumerable<IBusinessRuleDescriptor> GetValidationRules(Type entityType)
        {
            return Enumerable.Empty<IBusinessRuleDescriptor>();
        }
    }
}
