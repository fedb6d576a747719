/*
 * Loads BAS information containers and, before handing one out, registers UI validation rules for
 * UIBASLinkOptions converted from the container's own BASInformationValidationRule list.
 * GetNewBASInformationContainerObject first asks the service for a new composite container, while
 * GetBASInformationContainerObject only reads the container the base currently returns. Both throw
 * HuxleyUIException with BASInformationContainerUpdateMissing when that container is null, so
 * neither returns null.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
	using System.Linq;

	using VALNEVIK.Huxley.API.ApplicationServices.Container;
	using VALNEVIK.Huxley.API.Core.Validation;
	using VALNEVIK.Huxley.API.Core;
	using VALNEVIK.Huxley.ApplicationServices.Container;
	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.API.Enums;
	using VALNEVIK.Huxley.UI.Framework.Exception;
	using VALNEVIK.Huxley.UI.Framework.Utilities;
	using VALNEVIK.Huxley.UI.Model.Context.Base;
	using VALNEVIK.Huxley.UI.Model.Facades.Accounts;

	public class BASInformationContext : UIContextBusinessContainer<IBASInformationContainer, IBASInformationContainerService>
	{
		public BASInformationContext(IUICompanyFile companyFile)
			: base(companyFile)
		{
		}

		public BASInformationContext(IUIContext context)
			: base(context)
		{
		}

		protected override IBASInformationContainer GetEmptyContainer()
		{
			return new BASInformationContainer();
		}

		/// <summary>
		/// Cast&lt;IBusinessRuleDescriptor&gt; fails if the rule list is null or holds an item not
		/// of that type.
		/// </summary>
		private void InjectBussinessRules(IBASInformationContainer container)
		{
			// Inject business rules at container level here 
			this.SetObjectRules(typeof(UIBASLinkOptions), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIBASLinkOptions), container.BASInformationValidationRule.Cast<IBusinessRuleDescriptor>()));
		}

		public IBASInformationContainer GetNewBASInformationContainerObject()
		{
			var cacheState = GetCacheState();
			this.InvokeContainerGet(() => this.ContainerService.GetCompositeObjectNewContainer(cacheState));

			IBASInformationContainer container = GetContainerObject();

			if (container != null)
			{
				// Rules are set from this container before it is returned, so the UIBASLinkOptions
				// rules match the container the caller receives.
				InjectBussinessRules(container);
				return container;
			}

			throw new HuxleyUIException(UIExceptionCode.BASInformationContainerUpdateMissing);
		}

		public IBASInformationContainer GetBASInformationContainerObject()
		{
			// No service call is made first; this reads only what the base class already holds.
			IBASInformationContainer container = GetContainerObject();

			if (container != null)
			{
				InjectBussinessRules(container);
				return container;
			}

			throw new HuxleyUIException(UIExceptionCode.BASInformationContainerUpdateMissing);
		}
	}
}
