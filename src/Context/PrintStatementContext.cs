/*
 * Context for printing and emailing statements. It loads one container for both a print and an
 * email statement filter. It also replaces the base class's processing steps with no-ops: plain
 * processing does nothing, and validated processing reports success without adding any results.
 * Updating an email address on a card goes straight to the container service and does not involve
 * the container.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Const;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Items;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class PrintStatementContext :
        UIContextBusinessContainer<IPrintStatementContainer, IPrintStatementContainerService>,
        IPrintStatementContext
    {

        public PrintStatementContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IPrintStatementContainer GetEmptyContainer()
        {
            return new PrintStatementContainer();
        }

        public IPrintStatementContainer GetPrintEmailStatement(IStatementSummaryFilter printfilter, IStatementSummaryFilter emailfilter)
        {
            // Unlike the sibling contexts, this passes an extra false argument to
            // InvokeContainerGet. The result is returned without a null check.
            InvokeContainerGet(() => ContainerService.GetPrintEmailStatement(GetCacheState(), printfilter, emailfilter), false);
            return GetContainerObject();
        }

        /// <summary>
        /// The empty body means that processing this container through the base class performs no
        /// work here.
        /// </summary>
        protected override void ExecuteProcessContainer(IPrintStatementContainer container)
        {
            
        }

        /// <summary>
        /// Returns true and leaves validationResults untouched, so callers see success with no
        /// errors or warnings.
        /// </summary>
        protected override bool ExecuteProcessContainerWithValidation(IPrintStatementContainer container, List<IValidationResult> validationResults)
        {
            return true;
        }

        /// <summary>
        /// Returns the service's result unchanged. Nothing in the loaded container is read or
        /// altered by this call.
        /// </summary>
        public bool UpdateEmailAddressOnCard(string emailAddress, int emailNumber, int cardId)
        {
            return ContainerService.UpdateEmailAddressOnCard(emailAddress, emailNumber, cardId);
        }
    }
}
