// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// What every company file holds for payroll: the system wage categories (base salary and
    /// base hourly) and their groups (gross wages and gross hours), the withholding tax category, the payroll settings for the current payroll
    /// year, the tax tables with their published scales and a payroll tax record for each state
    /// and territory.
    /// </summary>
    public static class PayrollSeed
    {
        public static void Seed(CompanyFileData data)
        {
            Wage(data, "Base Salary", WagePayrollCategoryType.Salary);
            Wage(data, "Base Hourly", WagePayrollCategoryType.Hourly);
            Group<IWagesGroupPayrollCategory>(data, SetType.WagesGroupPayrollCategory, "Gross Wages");
            Group<IHourlyGroupPayrollCategory>(data, SetType.HourlyGroupPayrollCategory, "Gross Hours");
            data.Save(SetType.TaxPayrollCategory, Record.Create<ITaxPayrollCategory>(new Dictionary<string, object>
            {
                { nameof(ITaxPayrollCategory.Description), "PAYG Withholding" },
                { nameof(ITaxPayrollCategory.IsSystem), true },
            }));

            var today = DateTime.Today;
            data.Save(SetType.PayrollSettings, Record.Create<IPayrollSettings>(new Dictionary<string, object>
            {
                { nameof(IPayrollSettings.CurrentYear), today.Month >= 7 ? today.Year + 1 : today.Year },
                { nameof(IPayrollSettings.HoursInWorkWeek), 38m },
            }));

            string[] scales;
            using (var reader = new StreamReader(typeof(PayrollSeed).Assembly.GetManifestResourceStream("TaxTables.csv")))
            {
                scales = reader.ReadToEnd().Split('\n');
            }
            foreach (var table in new[] { "Tax Free Threshold", "No Tax-Free Threshold", "Tax Free Threshold HELP", "Tax Free Threshold STSL", "Working Holiday Maker" })
            {
                data.Save(SetType.TaxTable, Record.Create<ITaxTable>(new Dictionary<string, object>
                {
                    { nameof(ITaxTable.Description), table },
                    { nameof(ITaxTable.RevisionDate), new DateTime(2024, 7, 1) },
                    { nameof(ITaxTable.TaxLines), TaxLines(scales, table.Replace("HELP", "STSL")) },
                }));
            }

            foreach (StateAndTerritory state in Enum.GetValues(typeof(StateAndTerritory)))
            {
                if (state != StateAndTerritory.None)
                {
                    data.Save(SetType.StatePayrollTax, Record.Create<IStatePayrollTax>(new Dictionary<string, object>
                    {
                        { nameof(IStatePayrollTax.State), state },
                    }));
                }
            }
        }

        /// <summary>
        /// The table's brackets from TaxTables.csv beside this file (a HELP debt is repaid on the
        /// STSL scale): each runs from the bound of the one before it to its own (0: and over).
        /// </summary>
        private static IList<ITaxTableLine> TaxLines(IEnumerable<string> scales, string table)
        {
            var lines = new List<ITaxTableLine>();
            foreach (var values in scales.Select(row => row.Trim().Split(',')).Where(values => values[0] == table))
            {
                lines.Add(Record.Create<ITaxTableLine>(new Dictionary<string, object>
                {
                    { nameof(ITaxTableLine.LowEnd), lines.Count == 0 ? 0m : lines[lines.Count - 1].HighEnd },
                    { nameof(ITaxTableLine.HighEnd), values[1].Length == 0 ? 0m : decimal.Parse(values[1], CultureInfo.InvariantCulture) },
                    { nameof(ITaxTableLine.TaxRate), decimal.Parse(values[2], CultureInfo.InvariantCulture) },
                    { nameof(ITaxTableLine.TaxAmount), decimal.Parse(values[3], CultureInfo.InvariantCulture) },
                }));
            }
            return lines;
        }

        /// <summary>
        /// A system group of every wage category (of their amounts, or of their hours), which a
        /// category's basis or limit may name.
        /// </summary>
        private static void Group<TGroup>(CompanyFileData data, SetType setType, string description) where TGroup : class
        {
            data.Save(setType, Record.Create<TGroup>(new Dictionary<string, object>
            {
                { nameof(IWagesGroupPayrollCategory.Description), description },
                { nameof(IWagesGroupPayrollCategory.IsSystem), true },
                { nameof(IWagesGroupPayrollCategory.GroupCalculatorKey), description.Replace(" ", string.Empty) },
            }));
        }

        private static void Wage(CompanyFileData data, string description, WagePayrollCategoryType type)
        {
            data.Save(SetType.WagesPayrollCategory, Record.Create<IWagesPayrollCategory>(new Dictionary<string, object>
            {
                { nameof(IWagesPayrollCategory.Description), description },
                { nameof(IWagesPayrollCategory.IsSystem), true },
                { nameof(IWagesPayrollCategory.WageType), type },
                { nameof(IWagesPayrollCategory.PayRateMultiplier), 1m },
            }));
        }
    }
}
