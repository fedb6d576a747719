/*
 * Binds the bank-feed rule list container to its container service. All behaviour comes from the
 * UIContextContainer base class, with only a company-file constructor added here.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.UI.API.Base;
    
    public class BankFeedsRuleListContext : 
        Base.UIContextContainer<IBankFeedsRuleListContainer, IBankFeedsRuleListContainerService>,
        IBankFeedsRuleListContext
    {
        public BankFeedsRuleListContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
