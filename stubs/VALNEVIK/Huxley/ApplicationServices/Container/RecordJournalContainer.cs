// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class RecordJournalContainer : IRecordJournalContainer
    {
        public IGeneralAccountingEvent GeneralAccountingEvent { get; set; }
    }
}
