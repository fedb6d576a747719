// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Stored item builds and their new lines.
    /// </summary>
    public class BuildItemEventService : StandInService, IBuildItemEventService
    {
        public BuildItemEventService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IBuildItemEvent GetItemById(int id)
        {
            return Data.Get<IBuildItemEvent>(SetType.BuildItemEvent, id);
        }

        public IBuildItemEventLine GetNewLine()
        {
            return Record.Create<IBuildItemEventLine>();
        }
    }
}
