/*
 * Supplies the container context for transfer money templates, adding only the empty-container
 * factory; loading and saving come from the base container class.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class TransferMoneyTemplateContext : UIContextBusinessContainer<ITransferMoneyTemplateContainer, ITransferMoneyTemplateContainerService>
    {
        public TransferMoneyTemplateContext(IUICompanyFile companyFile)
            : base(companyFile)
        { }

        /// <summary>
        /// A fresh TransferMoneyTemplateContainer is created on each call.
        /// </summary>
        protected override ITransferMoneyTemplateContainer GetEmptyContainer()
        {
            return new TransferMoneyTemplateContainer();
        }
    }
}
