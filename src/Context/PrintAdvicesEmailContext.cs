/*
 * Context for print-advice and email containers. GetEmptyContainer gives the base class a blank
 * PrintAdvicesEmailContainer. GetPrintAdvicesBothContainer loads a single container for both an
 * email filter and a print filter. IsPrintAdvicesEmailContext is a plain settable flag that
 * nothing in this class reads.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Const;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Logging;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Dto.AdviceSummary;
using VALNEVIK.Huxley.UI.Model.Facades.Event;
using VALNEVIK.Huxley.UI.Model.Facades.EventResult;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Items;
using System.ServiceModel;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Events;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class PrintAdvicesEmailContext :
        UIContextBusinessContainer<IPrintAdvicesEmailContainer, IPrintAdvicesEmailContainerService>,
        IPrintAdvicesEmailContext
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is print advices email context.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is print advices email context; otherwise, <c>false</c>.
        /// </value>
        public bool IsPrintAdvicesEmailContext { get; set; }

        /// <summary>
        /// Initializes a new instance of the PrintAdvicesEmailContext class.
        /// </summary>
        /// <param name="companyFile"></param>
        public PrintAdvicesEmailContext(IUICompanyFile companyFile) :
            base(
                companyFile
            )
        {
        }

        /// <summary>
        /// Called by the base class when it needs a blank container, and returns a new instance
        /// each time.
        /// </summary>
        protected override IPrintAdvicesEmailContainer GetEmptyContainer()
        {
            return new PrintAdvicesEmailContainer();
        }

        /// <summary>
        /// Both filters go to the service in one call with the cache state, so one container covers
        /// the email and print sides. There is no null check, so whatever GetContainerObject holds
        /// after the fetch is returned, null included.
        /// </summary>
        public IPrintAdvicesEmailContainer GetPrintAdvicesBothContainer(IPrintAdvicesEmailFilter printAdvicesEmailFilter, IPrintAdvicesFilter printAdvicesFilter)
        {
            // GetCacheState runs inside the lambda, so the cache state is read when the service
            // call executes.
            InvokeContainerGet(() => ContainerService.GetPrintAdvicesBothContainer(GetCacheState(), printAdvicesEmailFilter, printAdvicesFilter));
            return GetContainerObject();
        }
    }
}
