/*
 * Sends a single touch payroll event by filling an empty container with the date it occurred and
 * an auth token, then handing it to the container service supplied by the business-container base
 * context. The context can be built from a company file or wrapped around another context.
 */
using System;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class SingleTouchPayrollContext : UIContextBusinessContainer<ISingleTouchPayrollContainer, ISingleTouchPayrollContainerService>, ISingleTouchPayrollContext
    {
        public SingleTouchPayrollContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public SingleTouchPayrollContext(IUIContext context) : base(context)
        {
        }

        protected override ISingleTouchPayrollContainer GetEmptyContainer()
        {
            return new SingleTouchPayrollContainer();
        }

        /// <summary>
        /// Each call starts from a brand new empty container, so nothing from an earlier submission
        /// carries over. Only the date and the token are set before processing.
        /// </summary>
        public void SendToStp(DateTime dateOccured, string authToken)
        {
            var container = GetEmptyContainer();
            container.DateOccurred = dateOccured;
            container.AuthToken = authToken;
            ContainerService.ProcessContainer(container);
        }
    }
}
