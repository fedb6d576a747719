using VALNEVIK.Huxley.API.Entities.LetterTemplates;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Base;
using VALNEVIK.Huxley.UI.Framework.Decorators;
using VALNEVIK.Huxley.UI.Framework.Decorators.Client;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Lines;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// A context which executes actions that require the use of an PrintPurchasesContainer
    /// </summary>
    public class PrintPurchasesContext : UIContextBusinessContainer<IPrintPurchasesContainer, IPrintPurchasesContainerService>
    {

        /// <summary>
        /// Gets or sets a value indicating whether this is a email context.
        /// </summary>
        /// <value>
        /// <c>true</c> if this is email; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmailContext { get; set; }

        /// <summary>
        /// IsEmailContext is not set here and stays false until a caller sets it.
        /// </summary>
        public PrintPurchasesContext(IUICompanyFile companyFile) : base(companyFile) { }

        protected override IPrintPurchasesContainer GetEmptyContainer()
        {
            return new PrintPurchasesContainer();
        }

        /// <summary>
        /// Gets an container object that is populated with the Print Purchases information.
        /// </summary>
        /// <returns>Print Purchases container</returns>
        public IPrintPurchasesContainer GetPrintPurchasesContainer(IPurchaseSummaryFilter printFilter, IPurchaseSummaryFilter emailFilter)
        {
            // The cache state is read lazily inside the delegate when the base invokes it.
            InvokeContainerGet(() => ContainerService.GetPrintPurchasesContainer(GetCacheState(), printFilter, emailFilter));
            return GetContainerObject();
        }
      
    }
}
