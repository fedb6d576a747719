/*
 * Binds sales numbering containers to their service, from a company file or an existing UI
 * context, and supplies a new SalesNumberingContainer as its empty container. It defines no
 * loaders of its own.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
	using VALNEVIK.Huxley.ApplicationServices.Container;
	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.Model.Context.Base;

	public class SalesNumberingContext : UIContextBusinessContainer<ISalesNumberingContainer, ISalesNumberingContainerService>, ISalesNumberingContext
	{
		public SalesNumberingContext(IUICompanyFile companyFile)
			: base(companyFile)
		{
		}		
		
		public SalesNumberingContext(IUIContext context)
			: base(context)
		{
		}
		
		protected override ISalesNumberingContainer GetEmptyContainer()
		{
			return new SalesNumberingContainer();
		}

	}
}
