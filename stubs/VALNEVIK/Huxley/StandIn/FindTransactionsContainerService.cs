// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Every debit and credit row of the recorded journal entries, for the find transactions
    /// screen to search.
    /// </summary>
    public class FindTransactionsContainerService : AccountsContainerService<IFindTransactionsContainer>, IFindTransactionsContainerService
    {
        public FindTransactionsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IFindTransactionsContainer Load(int? id)
        {
            var container = new FindTransactionsContainer();
            foreach (var row in JournalRows.All(Data))
            {
                container.DebitCredits.Add(row);
            }
            return container;
        }
    }
}
