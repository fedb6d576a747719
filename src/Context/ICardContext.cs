using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities.ARLive.ABN;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	/// <summary>
	/// This is the interface for the Card Context which holds all
	/// the methods that interact with the context which holds all 
	/// the methods that interact with the Services and returns Service Container Objects
	/// It is inherited by UICardContext
	/// </summary>
	public interface ICardContext : IUIContainerContext<ICardContainer>
	{
		/// <summary>
		/// The id of the card that was last saved through this context.
		/// </summary>
		int SavedCardId { get; }

		/// <summary>
		/// Gets the container object by type.
		/// </summary>
		/// <param name="cardType">Type of the card.</param>
		/// <param name="id">The id.</param>
		/// <returns>
		/// ICardContainer
		/// </returns>
		ICardContainer GetContainerObjectByType(CardType cardType, int id);

		/// <summary>
		/// Gets the new container object.
		/// </summary>
		/// <returns>
		/// ICardContainer
		/// </returns>
		ICardContainer GetNewContainerObject(CardType cardType);

		/// <summary>
		/// Gets the abn online information.
		/// </summary>
		/// <param name="abn">The abn.</param>
		/// <returns></returns>
		AbnOnLineInformation GetAbnOnLineInformation(string abn);

		/// <summary>
		/// Gets the count of linked documents for each transaction associated with uids provided
		/// </summary>
		/// <param name="cardUid">Collection of card UIDs</param>
		/// <returns>Dictionary of UID mapped to document count</returns>
		Dictionary<string, int> GetCount(List<string> cardUid);
	}
}
