using System;
using System.Linq;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.UI.API.Framework;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Context class for the PrintingCheques container.
    /// <remarks>This class was generated from the context template.</remarks>
    /// </summary>
      public class PrintingChequesContext : UIContextBusinessContainer<IPrintingChequesContainer, IPrintingChequesContainerService>
        {
        /// <summary>
        /// Constructor that initializes a new instance from type <see cref="T:PrintingChequesContext" />.
        /// </summary>
        /// <param name="companyFile"></param>
        public PrintingChequesContext(IUICompanyFile companyFile) : base(companyFile) { }

        /// <summary>
        /// Gets a new instance of type <see cref="T:IPrintingChequesContainer" /> that does not contain any state.
        /// </summary>
        /// <returns></returns>
        protected override IPrintingChequesContainer GetEmptyContainer()
        {
            return new PrintingChequesContainer();
        }

        /// <summary>
        /// Gets a composite object from the <see cref="IPrintingChequesContainer" /> object.
        /// </summary>
        /// <returns></returns>
        public IPrintingChequesContainer GetPrintingChequeSummaries(int? accountId, string chequeFromId, string chequeToId, ChequeTypeFilter chequeTypeFilter, DateTime? fromDate, DateTime? toDate, bool selectUnprintedOnly)
        {
            // A null accountId, date or cheque range is passed to the service as is; how a missing
            // filter is read is up to the service.
            InvokeContainerGet(() => ContainerService.GetPrintingChequeSummaries(GetCacheState(), accountId, chequeFromId, chequeToId, chequeTypeFilter, fromDate, toDate, selectUnprintedOnly));
            // The result can be null, because this getter has no ObjectIsNull check.
            return GetContainerObject();
        }
    }
}
