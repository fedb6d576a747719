using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	/// <summary>
	/// This is the interface for the Balances Account Context which holds all 
	/// the methods that interact with the Services
	/// It is inherited by UIBalancesAccountContext
	/// </summary>
	public interface IBalancesAccountContext : IUIContext
	{
		/// <summary>
		/// Gets the balances account container.
		/// </summary>
		/// <param name="isConversionMonthTheStartMonthOfFinancialYear">
		/// if set to <c>true</c> [is conversion month the start month of financial year].
		/// </param>
		/// <returns>
		/// IBalancesAccountContainer
		/// </returns>
		IBalancesAccountContainer GetBalancesAccountContainer(bool isConversionMonthTheStartMonthOfFinancialYear);
	}
}
