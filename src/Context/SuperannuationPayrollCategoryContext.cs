/*
 * Loads superannuation payroll category containers for three kinds of category: expense, deduction
 * after tax and deduction before tax. Each kind has a loader for a new record and one for an
 * existing record by id. All six share one shape: read the cache state, run the matching service
 * call through InvokeContainerGet, then return GetContainerObject. A new kind would need both a
 * new and a by-id method following the same steps.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
	using VALNEVIK.Huxley.ApplicationServices.Container;
	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.Model.Context.Base;

	public class SuperannuationPayrollCategoryContext : UIContextBusinessContainer<ISuperannuationPayrollCategoryContainer, ISuperannuationPayrollCategoryContainerService>
	{
		public SuperannuationPayrollCategoryContext(IUICompanyFile companyFile)
			: base(companyFile)
		{
		}

		protected override ISuperannuationPayrollCategoryContainer GetEmptyContainer()
		{
			return new SuperannuationPayrollCategoryContainer();
		}

		public ISuperannuationPayrollCategoryContainer GetNewSuperannuationExpenseServiceContainerObject()
		{
			// Cache state is taken before the lambda is built, so the service gets the value
			// current on entry rather than when the lambda runs.
			var cacheState = this.GetCacheState();
			this.InvokeContainerGet(() => this.ContainerService.GetNewSuperannuationExpenseServiceContainerObject(cacheState));
			return GetContainerObject();
		}

		public ISuperannuationPayrollCategoryContainer GetNewSuperannuationDeductionAfterTaxServiceContainerObject()
		{
			var cacheState = this.GetCacheState();
			this.InvokeContainerGet(() => this.ContainerService.GetNewSuperannuationDeductionAfterTaxServiceContainerObject(cacheState));
			return GetContainerObject();
		}

		public ISuperannuationPayrollCategoryContainer GetNewSuperannuationDeductionBeforeTaxServiceContainerObject()
		{
			var cacheState = this.GetCacheState();
			this.InvokeContainerGet(() => this.ContainerService.GetNewSuperannuationDeductionBeforeTaxServiceContainerObject(cacheState));
			return GetContainerObject();
		}

		/// <summary>
		/// The id is passed to the service without any check here; the by-id methods differ from
		/// the new-record ones only in this extra argument.
		/// </summary>
		public ISuperannuationPayrollCategoryContainer GetByIdSuperannuationExpenseServiceContainerObject(int id)
		{
			var cacheState = this.GetCacheState();
			this.InvokeContainerGet(() => this.ContainerService.GetByIdSuperannuationExpenseServiceContainerObject(cacheState, id));
			return GetContainerObject();
		}

		public ISuperannuationPayrollCategoryContainer GetByIdSuperannuationDeductionAfterTaxServiceContainerObject(int id)
		{
			var cacheState = this.GetCacheState();
			this.InvokeContainerGet(() => this.ContainerService.GetByIdSuperannuationDeductionAfterTaxServiceContainerObject(cacheState, id));
			return GetContainerObject();
		}

		public ISuperannuationPayrollCategoryContainer GetByIdSuperannuationDeductionBeforeTaxServiceContainerObject(int id)
		{
			var cacheState = this.GetCacheState();
			this.InvokeContainerGet(() => this.ContainerService.GetByIdSuperannuationDeductionBeforeTaxServiceContainerObject(cacheState, id));
			return GetContainerObject();
		}
	}
}
