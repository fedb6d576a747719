/*
 * UI contract that supplies the linked accounts container through a single parameterless call.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	public interface ILinkedAccountsContext : IUIContainerBusinessContext<ILinkedAccountsContainer>
	{
		ILinkedAccountsContainer GetLinkedAccountContainerObject();
	}
}
