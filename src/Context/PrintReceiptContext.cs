using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    ///     Context class for print receipts
    /// </summary>
    /// <seealso cref="UIContextBusinessContainer{TB,TS}" />
    public class PrintReceiptContext :
     UIContextBusinessContainer<IPrintReceiptContainer, IPrintReceiptContainerService>

    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is print receipt context.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is print receipt context; otherwise, <c>false</c>.
        /// </value>
        public bool IsPrintReceiptContext { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PrintReceiptContext" /> class.
        /// </summary>
        /// <param name="companyFile"></param>
        public PrintReceiptContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// Gets the empty container.
        /// </summary>
        /// <returns></returns>
        protected override IPrintReceiptContainer GetEmptyContainer()
        {
            // Used by the base as the starting container when nothing has been loaded.
            return new PrintReceiptContainer();
        }

        /// <summary>
        /// Gets the print receipt container.
        /// </summary>
        /// <param name="printFilter">The print filter.</param>
        /// <param name="emailFilter">The email filter.</param>
        /// <returns></returns>
        public IPrintReceiptContainer GetPrintReceiptContainer(IReceiptSummaryFilter printFilter, IReceiptSummaryFilter emailFilter)
        {
            InvokeContainerGet(() => ContainerService.GetPrintReceiptContainer(GetCacheState(), printFilter, emailFilter));
            return GetContainerObject();
        }

    }
}
