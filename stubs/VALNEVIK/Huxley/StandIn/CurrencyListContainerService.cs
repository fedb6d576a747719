// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The foreign currencies and their exchange rates; saving stores each currency, a new one
    /// getting an id.
    /// </summary>
    public class CurrencyListContainerService : AccountsContainerService<ICurrencyListContainer>, ICurrencyListContainerService
    {
        public CurrencyListContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override ICurrencyListContainer Load(int? id)
        {
            return new CurrencyListContainer
            {
                Currencies = Data.List<ICurrency>(SetType.CurrencySetSet).Where(c => !id.HasValue || id.Value == 0 || c.Id == id.Value).OrderBy(c => c.Code).ToList(),
            };
        }

        protected override IEnumerable<object> RecordsOf(ICurrencyListContainer container)
        {
            return container.Currencies ?? Enumerable.Empty<ICurrency>();
        }

        protected override void Save(ICurrencyListContainer container)
        {
            foreach (var currency in container.Currencies ?? Enumerable.Empty<ICurrency>())
            {
                Data.Save(SetType.CurrencySetSet, currency);
            }
        }
    }
}
