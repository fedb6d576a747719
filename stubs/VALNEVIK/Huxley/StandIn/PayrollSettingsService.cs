// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.PayrollAU;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The company file's payroll settings and its tax tables.
    /// </summary>
    public class PayrollSettingsService : StandInService, IPayrollSettingsService, ITaxTableService
    {
        public PayrollSettingsService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IPayrollSettings GetPayrollSettings() => Data.Single<IPayrollSettings>(SetType.PayrollSettings);

        public ITaxTable GetItemById(int id) => Data.Get<ITaxTable>(SetType.TaxTable, id);

        public IEnumerable<ITaxTable> GetAllItems() => Data.List<ITaxTable>(SetType.TaxTable);

        /// <summary>
        /// The latest revision of the stored tables; none when there are no tables.
        /// </summary>
        public DateTime? GetTaxTableRevisionDate()
        {
            var tables = GetAllItems().ToList();
            return tables.Count == 0 ? (DateTime?)null : tables.Max(t => t.RevisionDate);
        }
    }
}
