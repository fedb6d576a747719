// Business-layer stand-in.
using System.Collections.Generic;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface ICardListContainerService : IObjectContainerService<ICardListContainer>
    {
        /// <summary>
        /// How many documents are linked to each card uid.
        /// </summary>
        Dictionary<string, int> GetCount(List<string> cardUids);
    }
}
