using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	/// <summary>
	/// This is the interface for the Bank Register Context which holds all 
	///the methods that interact with the Services This interface will be accessed by
	/// UI Layer
	/// </summary>
	public interface IBankRegisterContext : IUIContainerProcessContext<IBankRegisterContainer>
	{
		/// <summary>
		/// Gets the container object.
		/// </summary>
		/// <returns>IBankRegisterContainer</returns>
		IBankRegisterContainer GetContainerObject();

		/// <summary>
		/// updates the bank register container with containers with selected bank account.
		/// </summary>
		/// <param name="accountId">Id of the selected bank account.</param>
		IBankRegisterContainer UpdateAccountContainerById(int accountId);

		/// <summary>
		/// Validates the bank register spend money recurring template.
		/// </summary>
		/// <param name="helperObject">The helper object.</param>
		/// <returns></returns>
		IList<IValidationResult> ValidateBankRegisterSpendMoneyRecurringTemplate(ISpendMoneyHelperObject helperObject);

		/// <summary>
		/// Validates the bank register receive money recurring template.
		/// </summary>
		/// <param name="helperObject">The helper object.</param>
		/// <returns></returns>
		IList<IValidationResult> ValidateBankRegisterReceiveMoneyRecurringTemplate(IReceiveMoneyHelperObject helperObject);

		/// <summary>
		///   Gets or sets the type of the register to be used in the search container from the context.
		/// </summary>
		BankRegisterType RegisterType { get; set; }

		/// <summary>
		/// Gets the count of linked documents for each transaction associated with uids provided
		/// </summary>
		/// <param name="uids">Collection of uids</param>
		/// <returns>Dictionary of uid mapped to document count</returns>
		Dictionary<string, int> GetCount(List<string> uids);
	}
}
