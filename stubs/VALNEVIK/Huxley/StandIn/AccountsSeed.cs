// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The foreign currencies a new company file lists, each with a manual exchange rate against
    /// the local currency (units of it to one local unit).
    /// </summary>
    public static class AccountsSeed
    {
        public static void Seed(CompanyFileData data)
        {
            Currency(data, "USD", "US Dollar", 0.65m);
            Currency(data, "NZD", "New Zealand Dollar", 1.08m);
        }

        private static void Currency(CompanyFileData data, string code, string name, decimal rate)
        {
            data.Save(SetType.CurrencySetSet, Record.Create<ICurrency>(new Dictionary<string, object>
            {
                { nameof(ICurrency.Code), code },
                { nameof(ICurrency.Name), name },
                { nameof(ICurrency.IsActive), true },
                { nameof(ICurrency.ManualExchangeRate), rate },
                { nameof(ICurrency.RetrievedExchangeRate), rate },
            }));
        }
    }
}
