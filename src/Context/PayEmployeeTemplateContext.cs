/*
 * Binds the pay-employee template container to its service for a company file. GetEmptyContainer
 * gives the business-container base class a new PayEmployeeTemplateContainer as its empty object.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using Base; 
    using VALNEVIK.Huxley.UI.API.Base; 
    using VALNEVIK.Huxley.ApplicationServices.Container.API; 
    using VALNEVIK.Huxley.ApplicationServices.Container; 


    public class PayEmployeeTemplateContext : UIContextBusinessContainer<IPayEmployeeTemplateContainer, IPayEmployeeTemplateContainerService>, IPayEmployeeTemplateContext
    {        
        public PayEmployeeTemplateContext(IUICompanyFile companyFile) : base(companyFile)
        {        
        }

        protected override IPayEmployeeTemplateContainer GetEmptyContainer()
        {
            return new PayEmployeeTemplateContainer();
        }
    }
}
