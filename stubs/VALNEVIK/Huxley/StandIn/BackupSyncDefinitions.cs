// Business-layer stand-in.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.MPS.ImportAssist;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;
using VALNEVIK.Huxley.API.Services.Helpers.MigratorService;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Computed members of the migration, payment statement and import settings records.
    /// </summary>
    public static class BackupSyncDefinitions
    {
        public static void Register()
        {
            // A migrated file is named as given, with the company file extension, in the folder
            // given.
            Record.Define<IMigrateMyoFileSettings>("UpgradedFileNameWithExtension", (settings, arguments) =>
                string.IsNullOrEmpty(settings.UpgradedFileName) ? string.Empty : settings.UpgradedFileName + ".myox");
            Record.Define<IMigrateMyoFileSettings>("FileWithFolderpath", (settings, arguments) =>
                Path.Combine(settings.UpgradedFilePath ?? string.Empty, settings.UpgradedFileNameWithExtension));

            // A payment statement totals its lines.
            Record.Define<IPaymentStatement>("Lines", (statement, arguments) => Lines(statement));
            Record.Define<IPaymentStatement>("Total", (statement, arguments) => Lines(statement).Sum(l => l.Amount));
            Record.Define<IPaymentStatement>("ItemCount", (statement, arguments) => Lines(statement).Count);

            // An import reads the columns of its file's first line and keeps the mappings of
            // properties to columns it is given.
            Record.Define<IImportExportSettings>("ImportHeaders", (settings, arguments) => Headers(settings));
            Record.Define<IImportExportSettings>("ImportMappings", (settings, arguments) => Mappings(settings));
            Record.Define<IImportExportSettings>("ResetMappings", (settings, arguments) =>
            {
                Mappings(settings).Clear();
                return null;
            });
            Record.Define<IImportExportSettings>("UpdateMapping", (settings, arguments) =>
            {
                var property = (string)arguments[0];
                var mappings = Mappings(settings);
                var mapping = mappings.FirstOrDefault(m => m.PropertyName == property);
                if (mapping == null)
                {
                    mapping = new ImportPropertyMapping { PropertyName = property };
                    mappings.Add(mapping);
                }
                mapping.ColumnIndex = (int)arguments[1];
                mapping.ColumnHeader = (string)arguments[2];
                return null;
            });
        }

        private static IList<IPaymentStatementLine> Lines(IPaymentStatement statement)
        {
            var lines = Record.Get<IList<IPaymentStatementLine>>(statement, "Lines");
            if (lines == null)
            {
                lines = new List<IPaymentStatementLine>();
                Record.Set(statement, "Lines", lines);
            }
            return lines;
        }

        private static IList<ImportPropertyMapping> Mappings(IImportExportSettings settings)
        {
            var mappings = Record.Get<IList<ImportPropertyMapping>>(settings, "ImportMappings");
            if (mappings == null)
            {
                mappings = new List<ImportPropertyMapping>();
                Record.Set(settings, "ImportMappings", mappings);
            }
            return mappings;
        }

        /// <summary>
        /// One mapping a column of the file's first line: named by the line when it is a header,
        /// otherwise "Column" and its number.
        /// </summary>
        private static IList<ImportPropertyMapping> Headers(IImportExportSettings settings)
        {
            if (string.IsNullOrEmpty(settings.ImportFileName) || !File.Exists(settings.ImportFileName))
            {
                return new List<ImportPropertyMapping>();
            }
            var firstLine = File.ReadLines(settings.ImportFileName).FirstOrDefault() ?? string.Empty;
            var separator = settings.ImportFileFormat == ImportExportFormat.TabDelimited ? '\t' : ',';
            return firstLine.Split(separator).Select((column, index) => new ImportPropertyMapping
            {
                ColumnIndex = index,
                ColumnHeader = settings.ImportFirstLineContent == ImportExportFirstLine.Header ? column.Trim() : "Column " + (index + 1),
            }).ToList();
        }
    }
}
