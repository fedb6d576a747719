/*
 * UI contract for the manage-bank-feeds container, plus deletion of a bank feed account given as
 * its UI facade object.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Banking;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	public interface IManageBankFeedsContext : IUIContainerBusinessContext<IManageBankFeedsContainer>
	{
		void DeleteBankFeedAccount(UIBankFeedAccount uiBankFeedAccount);
	}
}
