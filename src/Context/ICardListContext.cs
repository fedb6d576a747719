using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	/// <summary>
	/// This is the interface for the Card List Context which holds all
	/// the methods that interact with the context which holds all 
	/// the methods that interact with the Services and returns Service Container Objects
	/// It is inherited by UICardListContext
	/// </summary>
	public interface ICardListContext : IUIContainerContext<ICardListContainer>
	{
		/// <summary>
		/// Gets the document counts for each card UID
		/// </summary>
		/// <param name="cardUids">List containing card UIDs</param>
		/// <returns>Dictionary containing card UID and count key pairs</returns>
		Dictionary<string, int> GetCount(List<string> cardUids);
	}
}
