using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	/// <summary>
	/// This is the interface for the Aged Transactions Analysis Context
	/// which has all the methods that interact with the context which holds all 
	/// the methods that interact with the Services and returns Service Container Objects
	/// It is inherited by UIAgedTransactionsAnalysisContext
	/// </summary>
	public interface IAgedTransactionsAnalysisContext : IUIContainerBusinessContext<IAgedTransactionsAnalysisContainer>
	{
		/// <summary>
		/// Gets the card aged transactions analysis container object and passes to the UI Layer.
		/// </summary>
		/// <param name="cardId">The card id.</param>
		/// <param name="cardType">Type of the card.</param>
		/// <param name="isUseTransactionTerms">if set to <c>true</c> [is use transaction terms].</param>
		/// <returns>Aged Transactions Analysis Container Interface</returns>
		IAgedTransactionsAnalysisContainer GetCardAgedTransactionsAnalysis(int cardId, CardType cardType, bool isUseTransactionTerms);
	}
}
