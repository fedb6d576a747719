/*
 * Gives the UI an expense payroll category container bound to its service, created from a company
 * file or an existing UI context. It adds no loaders; its only override returns a newly created
 * ExpensePayrollCategoryContainer on each call.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
	using VALNEVIK.Huxley.API.Core;
	using VALNEVIK.Huxley.ApplicationServices.Container;
	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.API.Enums;
	using VALNEVIK.Huxley.UI.Framework.Exception;
	using VALNEVIK.Huxley.UI.Model.Context.Base;

	public class ExpensePayrollCategoryContext : UIContextBusinessContainer<IExpensePayrollCategoryContainer, IExpensePayrollCategoryContainerService>
	{
		public ExpensePayrollCategoryContext(IUICompanyFile companyFile)
			: base(companyFile)
		{
		}

		public ExpensePayrollCategoryContext(IUIContext context)
			: base(context)
		{
		}

		protected override IExpensePayrollCategoryContainer GetEmptyContainer()
		{
			return new ExpensePayrollCategoryContainer();
		}
	}
}
