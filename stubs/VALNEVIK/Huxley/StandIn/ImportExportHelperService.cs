// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Makes what an import or export needs: one criteria object that is every kind of criteria,
    /// as the export settings share it between their criteria.
    /// </summary>
    public class ImportExportHelperService : StandInService, IImportExportHelperService
    {
        public ImportExportHelperService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IExportCriteria GetNewExportCriterias()
        {
            return Record.Create<IExportCriteria>(typeof(IExportDateCriteria), typeof(IExportJournalCriteria), typeof(IExportStatusCriteria),
                typeof(IExportCardCriteria), typeof(IExportIdentifierCriteria), typeof(IExportAccountCriteria));
        }
    }
}
