// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface IGeneralAccountingServiceLocalTax : IServiceBase
    {
        /// <summary>
        /// Works out the tax of one line (by its index) on the stored net amount and returns the
        /// event with the line's tax set.
        /// </summary>
        IGeneralAccountingEvent SetTaxLocally(IGeneralAccountingEvent generalAccountingEvent, int lineIndex, ITaxCode taxCode, bool isCollected, IDictionary<int, ITaxCode> taxCodes);

        /// <summary>
        /// As above, splitting the given gross amount of the line.
        /// </summary>
        IGeneralAccountingEvent SetTaxLocally(IGeneralAccountingEvent generalAccountingEvent, int lineIndex, ITaxCode taxCode, bool isCollected, decimal amount, IDictionary<int, ITaxCode> taxCodes);
    }
}
