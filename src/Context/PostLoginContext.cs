/*
 * Post-login container context built either from the application or from a company file. It adds
 * no members beyond these two constructors.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.Model.Context.Base;

	public class PostLoginContext : UIContextContainer<IPostLoginContainer, IPostLoginContainerService>, IPostLoginContext
	{
		public PostLoginContext(IUIApplication application)
			: base(application)
		{
		}

		public PostLoginContext(IUICompanyFile companyFile)
			: base(companyFile)
		{
		}
	}
}
